/*
 * Keeps one in-memory list per row type in a static dictionary, filled by parsing tab-separated
 * text into objects whose public fields match the header names. AddAssetTable reads a Resources
 * text asset and AddTable parses it with ConvertDataToList, registering the list under the type's
 * name. AddRow, RemoveRow and every lookup then work on that same stored list, comparing field
 * values as strings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;

public class MgrTable : MonoBehaviour {

	private static MgrTable s_Instance = null;
	/// <summary>
	/// The key is typeof(T).ToString() and the value is the List&lt;T&gt; stored as object, so
	/// every reader casts back using the same T.
	/// </summary>
	public static Dictionary<string,object> m_listTable = new Dictionary<string, object>();	
		
	public static MgrTable Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(MgrTable)) as MgrTable;
			}
			if (s_Instance == null)
			{
				GameObject obj = new GameObject("MgrTable");
				s_Instance = obj.AddComponent(typeof(MgrTable)) as MgrTable;
			}
			return s_Instance;
		}
	}
	
	void Awake() {
		DontDestroyOnLoad( this );
	}
	
	/// <summary>
	/// Dictionary.Add throws if this type already has a table, so callers must check first, as
	/// AddTable and AddRow do.
	/// </summary>
	public static void SetTableList<T>(List<T> tableList)
	{
		string dataType = typeof(T).ToString();
		
		MgrTable.m_listTable.Add(dataType,tableList);
	}
	
	public static void AddAssetTable<T>(string path)
	{
		string data = ReadTextAsset(path);
		
		AddTable<T>(data);
	}
	
	/// <summary>
	/// A type that already has a table keeps it, and the new text is not parsed at all.
	/// </summary>
	public static void AddTable<T>(string data)
	{
		string dataType = typeof(T).ToString();
		
		if( !m_listTable.ContainsKey( dataType ) )
			MgrTable.SetTableList<T>(ConvertDataToList<T>(data));
	}
	
	public static string ReadTextAsset(string path)
	{
		TextAsset o = Resources.Load(path) as TextAsset;
		
		if(o!=null)
			return o.text;
		return null;
	}
	
	private static List<T> ConvertDataToList<T>(string data)
	{
		System.Type type = typeof(T);
		
		List<T> list = new List<T>();
		
		string[] rows = data.Replace("\r\n","\n").Split("\n".ToCharArray());
		string[] coloumnName = rows[0].Split("\t".ToCharArray());
		
		// Blanking the header row lets the loop skip it with the same check as empty lines, such
		// as the one left by a trailing newline.
		rows[0] = string.Empty;
		
		foreach (string row in rows) 
		{
			if(row==string.Empty||row==null)
				continue;
			string[] coloumns = row.Split("\t".ToCharArray());
			
			object item = System.Activator.CreateInstance(type);
			
			for (int i = 0; i < coloumnName.Length; i++) 
			{
				// Columns map to fields by header position, so header "id\tname" with row
				// "3\tsword" sets id from "3"; a header name with no public field throws here.
				FieldInfo fieldInfo = item.GetType().GetField(coloumnName[i]);
				string typeName = fieldInfo.FieldType.Name;
				// Only string, int and float fields are filled; fields of other types keep their
				// default value.
				switch (typeName) {
				case "String":
					fieldInfo.SetValue(item, coloumns[i]);
					break;
				case "Int32":
					fieldInfo.SetValue(item, int.Parse(coloumns[i]));
					break;
				case "Single":
					fieldInfo.SetValue(item, float.Parse(coloumns[i]));
					break;
				}
				
			}
			
			
			// A public parameterless OnData method, if the row type has one, runs after all fields
			// are set.
			MethodInfo method = item.GetType().GetMethod("OnData");
			if(method!=null)
			{
				item.GetType().InvokeMember (method.Name, BindingFlags.InvokeMethod, null, item, null);
			}
			
			list.Add((T)item);
		}
		
		return list;
	}
	
	/// <summary>
	/// Writes the field names as the header, then one tab-separated line per non-null item using
	/// each value's ToString, with no newline after the last item; two items with fields id and
	/// name give "id\tname\n1\ta\n2\tb".
	/// </summary>
	public static string ConvertListToData<T>(List<T> list)
	{
		System.Type type = typeof(T);

		string data = string.Empty;
		
		FieldInfo[] coloumns = type.GetFields();
		for (int i = 0; i < coloumns.Length; i++) 
		{
			string seperator = i>=coloumns.Length-1? "\n" : "\t";
			data += coloumns[i].Name+seperator;
		}
		
		
		for(int i=0;i<list.Count;i++)
		{
			T item = list[i];
			if(item==null)
				continue;
			
			string itemText = string.Empty;
			for (int j = 0; j < coloumns.Length; j++) 
			{
				string seperator = string.Empty;
				if(i>=list.Count-1)
				{
					seperator = j>=coloumns.Length-1? string.Empty : "\t";
				}
				else
				{
					seperator = j>=coloumns.Length-1? "\n" : "\t";
				}
				itemText += coloumns[j].GetValue(item)+seperator;
			}
			
			data += itemText;
		}
		
		return data;
	}
	
	public static void RemoveRow<T>(T rowData)
	{
		string dataType = typeof(T).ToString();
		
		if(m_listTable.ContainsKey(dataType))
		{
			((List<T>)m_listTable[dataType]).Remove(rowData);
		}
	}
	
	public static void AddRow<T>(T rowData)
	{
		string dataType = typeof(T).ToString();
		
		if(!m_listTable.ContainsKey(dataType))
		{
			List<T> list = new List<T>();
			list.Add(rowData);
			SetTableList(list);
		}
		else
		{
			((List<T>)m_listTable[dataType]).Add(rowData);
		}
	}
	
	/// <summary>
	/// Returns the stored list itself, so caller changes alter the table; a missing table yields an
	/// unregistered empty list.
	/// </summary>
	public static List<T> GetList<T>()
	{
		string dataType = typeof(T).ToString();
		
		if(m_listTable.ContainsKey(dataType))
		{
			return (List<T>)m_listTable[dataType];
		}
		else
		{
			return new List<T>();
		}
	}
	
	/// <summary>
	/// Matches by comparing the field's ToString with value, so an int field 5 matches "5"; items
	/// lacking the field are skipped.
	/// </summary>
	public static List<T> GetList<T>(string fieldName, string value)
	{
		List<T> rtnVal = new List<T>();
		
		List<T> list = GetList<T>();
		foreach (T item in list) 
		{
			
			FieldInfo fieldInfo = item.GetType().GetField(fieldName);
			
			if(fieldInfo == null)
			{
				continue;
			}
			
			if(fieldInfo.GetValue(item).ToString() == value)
			{
				rtnVal.Add(item);
			}
		}
		
		return rtnVal;
	}
	
	/// <summary>
	/// An item matches only if every field equals the value at the same index.
	/// </summary>
	public static List<T> GetListByFileds<T>(string[] fields, string[] values)
	{
		List<T> rtnVal = new List<T>();
		
		List<T> list = GetList<T>();
		foreach (T item in list) 
		{
			if(CheckValuesInFields(item,fields,values))
			{
				rtnVal.Add(item);
			}
		}
		
		return rtnVal;
	}
	
	/// <summary>
	/// An item matches if its one field equals any of the values.
	/// </summary>
	public static List<T> GetListByValues<T>(string field, string[] values)
	{
		List<T> rtnVal = new List<T>();
		
		List<T> list = GetList<T>();
		foreach (T item in list) 
		{
			if(CheckValuesInField(item,field,values))
			{
				rtnVal.Add(item);
			}
		}
		
		return rtnVal;
	}
	
	/// <summary>
	/// Returns the first match in list order, or default(T), which is null for classes, when none
	/// matches.
	/// </summary>
	public static T GetValue<T>(string fieldName, string value)
	{
		List<T> list = GetList<T>();
		
		foreach (T item in list) 
		{
			FieldInfo fieldInfo = item.GetType().GetField(fieldName);
			
			if(fieldInfo == null)
			{
				continue;
			}
			
			if(fieldInfo.GetValue(item).ToString() == value)
			{
				return item;
			}
		}
		
		return default(T);
	}
	
	public static T GetValueByFields<T>(string[] fields, string[] values)
	{
		List<T> list = GetList<T>();
		foreach (T item in list) 
		{
			if(CheckValuesInFields(item,fields,values))
			{
				return item;
			}
		}
		
		return default(T);
	}
	
	public static T GetValueByValues<T>(string field, string[] values)
	{
		List<T> list = GetList<T>();
		foreach (T item in list) 
		{
			if(CheckValuesInField(item,field,values))
			{
				return item;
			}
		}
		
		return default(T);
	}
	
	/// <summary>
	/// Fields and values are paired by index; an empty fields array counts as a match, and a field
	/// name the type lacks throws instead of being skipped.
	/// </summary>
	private static bool CheckValuesInFields(object item, string[] fields, string[] values)
	{
		for (int i = 0; i < fields.Length; i++) 
		{
			FieldInfo fieldInfo = item.GetType().GetField(fields[i]);
			
			if(fieldInfo.GetValue(item).ToString() != values[i])
			{
				return false;
			}
		}
		
		return true;
	}
	
	private static bool CheckValuesInField(object item, string field, string[] values)
	{
		FieldInfo fieldInfo = item.GetType().GetField(field);
		string value = fieldInfo.GetValue(item).ToString();
		for (int i = 0; i < values.Length; i++) 
		{
			if(value == values[i])
			{
				return true;
			}
		}
		return false;
	}
}
