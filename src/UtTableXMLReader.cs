using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// Reads the tables of an XML text: the root's child elements are the tables, named by their Name
/// attribute.
/// </summary>
public class UtTableXMLReader
{
	private Dictionary<string, UtTable> mTables = new Dictionary<string, UtTable>();

	public void LoadString(string inXml)
	{
		mTables.Clear();
		foreach(XElement table in XDocument.Parse(inXml).Root.Elements())
		{
			XAttribute name = table.Attribute("Name");
			mTables[name != null ? name.Value : table.Name.LocalName] = new UtTable(table);
		}
	}

	public UtTable this[string inTableName]
	{
		get
		{
			UtTable table;
			return mTables.TryGetValue(inTableName, out table) ? table : null;
		}
	}
}
