/*
 * Adds a bindable list of HR report fields to a report, plus a helper that prepares a document's
 * field lists. InitializeFields takes the document's full field list and drops custom fields that
 * the given collection lacks or marks inactive. It labels the active custom fields with their
 * captions. It then writes the result back as the document's filtered fields and as a map from
 * category to display names. The Fields setter raises a change notice only when a different list
 * is assigned.
 */
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;
using CommunityToolkit.Mvvm.Input;
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Analytic.Engine.Wpf;
using Analytic.Schools.Wpf;

namespace Analytic.Schools.Wpf;

public class HrStandardReport : Report
{
    public IEnumerable<HRReportField> Fields
    {
        get => _fields;
        set
        {
            if( Equals( _fields, value ) )
            {
                return;
            }
            _fields = value;
            OnPropertyChanged( nameof( Fields ) );
        }
    }
    IEnumerable<HRReportField> _fields = Array.Empty<HRReportField>();

    public HrStandardReport( ReportType reportType, string windowTitle ) : base( reportType, windowTitle )
    {

    }

    protected static void InitializeFields( HrReportDocumentViewModel document, CustomFieldsCollection customFields )
    {
        var allFields = document.AllFields.Select( x => x.Clone() ).ToList();
        // Removals are collected here and applied after the loop, because removing from allFields
        // while foreach walks it would throw.
        var customFieldsToRemove = new List<HRReportField>();

        foreach( var field in allFields )
        {
            if( field.FieldName.Contains( "CustomField" ) )
            {
                CustomFieldGroup fieldGroup;

                // The name contains "CustomField", so it has at least three characters. Its first
                // three letters, lowercased, pick the group: "EmpCustomField3" gives "emp", which
                // gives Employee. Any other prefix skips the field, and it stays in the list
                // unchanged.
                switch( field.FieldName.Substring( 0, 3 ).ToLower() )
                {
                    case "emp":
                        fieldGroup = CustomFieldGroup.Employee;
                        break;
                    case "pos":
                        fieldGroup = CustomFieldGroup.Position;
                        break;
                    case "job":
                        fieldGroup = CustomFieldGroup.Job;
                        break;
                    case "idc":
                        fieldGroup = CustomFieldGroup.Identification;
                        break;
                    default:
                        continue;
                }

                // Only the last character is parsed, so "EmpCustomField3" gives 3. A name ending
                // in a non-digit keeps the field without custom-field marks.
                if( int.TryParse( field.FieldName.Substring( field.FieldName.Length - 1 ), out var number ) )
                {
                    var customField = customFields.GetField( fieldGroup, number );
                    if( customField == null || !customField.IsActive )
                    {
                        customFieldsToRemove.Add( field );
                    }
                    else
                    {
                        field.IsCustomField = true;
                        field.CustomFieldNumber = number;
                        field.CustomFieldGroup = fieldGroup;
                        field.DisplayName = customField.Caption;
                    }
                }
            }
            else
            {
                field.IsCustomField = false;
            }
        }

        foreach( var field in customFieldsToRemove )
        {
            allFields.Remove( field );
        }

        document.FilteredFields = allFields;

        // Grouping merges fields that share a DisplayCategory, so ToDictionary below sees each
        // category once. Each category maps to its fields' display names, boxed as objects, in
        // list order.
        var availableFields = allFields.GroupBy( x => x.DisplayCategory ).Select( x => new
        {
            Section = x.Key,
            Fields = x.ToArray()
        } );

        document.AvailableFields = availableFields.ToDictionary( x => x.Section, x => x.Fields.Select( c => (object)c.DisplayName ) );
    }
}
