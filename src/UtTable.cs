using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// A table of records read from XML: each record an element whose attributes are its fields.
/// </summary>
public class UtTable
{
	private List<string> mFields = new List<string>();
	private List<Dictionary<string, string>> mRecords = new List<Dictionary<string, string>>();

	public UtTable(XElement inTable)
	{
		foreach(XElement record in inTable.Elements())
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach(XAttribute field in record.Attributes())
			{
				if(!mFields.Contains(field.Name.LocalName))
				{
					mFields.Add(field.Name.LocalName);
				}
				values[field.Name.LocalName] = field.Value;
			}
			mRecords.Add(values);
		}
	}

	public int GetRecordCount()
	{
		return mRecords.Count;
	}

	/// <summary>
	/// The field's index, or -1 when no record has it.
	/// </summary>
	public int GetFieldIndex(string inFieldName)
	{
		return mFields.IndexOf(inFieldName);
	}

	/// <summary>
	/// The record's value of the field as T; a field the record lacks reads as empty text, or as T's
	/// default when T is not text.
	/// </summary>
	public T GetValue<T>(int inFieldIndex, int inRecord)
	{
		string value;
		if(inFieldIndex < 0 || !mRecords[inRecord].TryGetValue(mFields[inFieldIndex], out value))
		{
			value = string.Empty;
		}
		if(typeof(T) == typeof(string))
		{
			return (T)(object)value;
		}
		if(value.Length == 0)
		{
			return default(T);
		}
		return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
	}
}
