using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a design table: UTF-8 CSV text whose first row names the columns. Each field with a
/// ColumnMapping is filled from the first of its columns that the header has, converted to the
/// field's type; an empty text cell reads as "", any other empty cell or a column the header lacks
/// leaves the field as constructed.
/// A Vector3 cell holds "x，y，z" (full-width commas, as the tables' lists; brackets are ignored).
/// </summary>
public class CsvImporter
{
    public static T[] Parser<T>(byte[] bytes) where T : new()
    {
        List<List<string>> rows = ReadRows(new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'));
        List<T> result = new List<T>();
        if (rows.Count == 0)
            return result.ToArray();

        List<string> header = rows[0];
        List<KeyValuePair<FieldInfo, int>> columns = new List<KeyValuePair<FieldInfo, int>>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            ColumnMappingAttribute mapping = (ColumnMappingAttribute)Attribute.GetCustomAttribute(field, typeof(ColumnMappingAttribute));
            if (mapping == null)
                continue;
            foreach (string name in mapping.Columns)
            {
                int index = header.FindIndex(h => h.Trim() == name);
                if (index >= 0)
                {
                    columns.Add(new KeyValuePair<FieldInfo, int>(field, index));
                    break;
                }
            }
        }

        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row.Count == 1 && row[0].Trim().Length == 0)
                continue;
            T item = new T();
            foreach (KeyValuePair<FieldInfo, int> column in columns)
            {
                string cell = column.Value < row.Count ? row[column.Value].Trim() : string.Empty;
                if (cell.Length > 0 || column.Key.FieldType == typeof(string))
                    column.Key.SetValue(item, Convert(cell, column.Key.FieldType));
            }
            result.Add(item);
        }
        return result.ToArray();
    }

    private static object Convert(string cell, Type type)
    {
        if (type == typeof(string))
            return cell;
        if (type == typeof(Vector3))
        {
            string[] parts = cell.Trim('[', ']', '(', ')', '{', '}').Split('，', ',');
            float[] xyz = new float[3];
            for (int i = 0; i < xyz.Length && i < parts.Length; i++)
                xyz[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        return System.Convert.ChangeType(cell, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Splits CSV text into rows of cells; a quoted cell may hold commas, line breaks and doubled
    /// quotes.
    /// </summary>
    private static List<List<string>> ReadRows(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"')
                    cell.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"')
                    cell.Append(text[++i]);
                else
                    quoted = false;
            }
            else if (c == '"')
                quoted = true;
            else if (c == ',')
            {
                row.Add(cell.ToString());
                cell.Length = 0;
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    i++;
                row.Add(cell.ToString());
                cell.Length = 0;
                rows.Add(row);
                row = new List<string>();
            }
            else
                cell.Append(c);
        }
        if (cell.Length > 0 || row.Count > 0)
        {
            row.Add(cell.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
