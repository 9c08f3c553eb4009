/*
 * Wraps a report folder's ID, name and parent ID for binding, and keeps a collection of document
 * wrappers whose selection and count drive two derived properties. Documents added through
 * AddDocument are subscribed to, so a selection change on any of them re-raises SelectedDocuments,
 * while CanBeDeleted follows the document count.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Analytic.Schools.Wpf
{
  internal class ObservableReportFolder : ObservableObject, IFolder
  {
    private int id;
    private string name;
    private ObservableCollection<ObservableReportDocumentProperties> documents = new ObservableCollection<ObservableReportDocumentProperties>();
    private int? parentId;

    public ObservableCollection<ObservableReportDocumentProperties> Documents
    {
      get => documents; set
      {
        if (Equals(documents, value)) return;
        documents = value;
        // Both derived properties read the collection, so replacing it re-raises them before
        // Documents itself is announced.
        OnPropertyChanged(nameof(SelectedDocuments));
        OnPropertyChanged(nameof(CanBeDeleted));
        OnPropertyChanged(nameof(Documents));
      }
    }

    public ObservableReportFolder(ReportFolder folder)
    {
      ID = folder.ID;
      Name = folder.Name;
      ParentID = folder.ParentID;
    }

    /// <summary>
    /// ToArray takes a snapshot at read time, so a binding sees a new selection only after
    /// SelectedDocuments is raised again.
    /// </summary>
    public IEnumerable<ObservableReportDocumentProperties> SelectedDocuments => Documents.Where(x => x.IsSelected).ToArray();

    public void AddDocument(ObservableReportDocumentProperties document)
    {
      Documents.Add(document);
      document.SelectedChanged += HandleDocumentSelectedChanged;
      // Adding the first document turns CanBeDeleted from true to false, and this call tells
      // bindings so.
      OnPropertyChanged(nameof(CanBeDeleted));
    }

    private void HandleDocumentSelectedChanged(object? sender, EventArgs e)
    {
      OnPropertyChanged("SelectedDocuments");
    }

    public int ID
    {
      get => id;
      set
      {
        if (id == value) return;
        id = value;
        OnPropertyChanged(nameof(ID));
      }
    }

    public string Name
    {
      get => name;
      set
      {
        if (string.Equals(name, value, StringComparison.Ordinal)) return;
        name = value;
        OnPropertyChanged(nameof(Name));
      }
    }

    public int? ParentID
    {
      get => parentId;
      set
      {
        if (Nullable.Equals(parentId, value)) return;
        parentId = value;
        OnPropertyChanged(nameof(ParentID));
      }
    }

    public bool CanBeDeleted => Documents.Count == 0;
  }
}
