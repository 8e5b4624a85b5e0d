/*
 * Init reads TbStrings.xml through RsResourceManager.Load, which calls back before returning. The
 * table is then filled and LocaleData is flagged ready. On ERROR it returns at once, and both keep
 * their previous state.
 */
using System.Collections.Generic;

/// <summary>
/// Loads the string table (table tnStrings, fields tfID and tfString) from the data folder.
/// </summary>
public class LocaleTable
{
	public const string STRING_TABLE_URL = "RS_DATA/TbStrings.xml";

	public static void Init()
	{
		RsResourceManager.Load(STRING_TABLE_URL, StringTableReady);
	}

	private static void StringTableReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
		if(inEvent != RsResourceLoadEvent.COMPLETE)
		{
			return;
		}
		UtTableXMLReader reader = new UtTableXMLReader();
		reader.LoadString((string)inFile);
		UtTable table = reader["tnStrings"];
		int idField = table.GetFieldIndex("tfID");
		int textField = table.GetFieldIndex("tfString");
		Dictionary<int, string> strings = new Dictionary<int, string>();
		for(int i = 0; i < table.GetRecordCount(); i++)
		{
			// The dictionary indexer overwrites, so when two records share an id the later one
			// wins.
			strings[table.GetValue<int>(idField, i)] = table.GetValue<string>(textField, i);
		}
		StringTable.SetStrings(strings);
		LocaleData.pIsReady = true;
	}
}
