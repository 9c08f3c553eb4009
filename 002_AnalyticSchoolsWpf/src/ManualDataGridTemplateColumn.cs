using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Analytic.Schools.Wpf;

/// <summary>
/// A template column whose cell template is given the value of the row's ColumnName column,
/// not the whole row.
/// </summary>
public class ManualDataGridTemplateColumn : DataGridTemplateColumn
{
    public string ColumnName { get; set; } = "";

    protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
    {
        var element = base.GenerateElement(cell, dataItem);
        if (element is ContentPresenter presenter)
            presenter.SetBinding(ContentPresenter.ContentProperty, new Binding(ColumnName));
        return element;
    }
}
