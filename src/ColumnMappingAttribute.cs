using System;

/// <summary>
/// Names the table column (or columns) a template field is read from.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ColumnMappingAttribute : Attribute
{
    public string[] Columns;

    public ColumnMappingAttribute(string column)
    {
        Columns = new string[] { column };
    }

    public ColumnMappingAttribute(string[] columns)
    {
        Columns = columns;
    }
}
