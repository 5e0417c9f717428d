/*
 * Keeps a most-recently-used list of up to eight strings, newest first, and persists it as string
 * values under a per-name registry key. Add reorders the list in memory; Load and Save copy it
 * from and to the registry, so Name must be set before either is called.
 */
using System;
using Microsoft.Win32;

namespace UnpackerV3
{
    public class MRU
	{
		private const int MaxItems = 8;
		public int Count;
		public string[]	List;
		public string Name;
		private const string	MruRegKey		= "HKEY_CURRENT_USER\\Software\\RentaTor Research Laboratories\\UnpackerV3\\MRU\\";

		public MRU()
		{
			List	= new string[MaxItems];
			Count	= 0;
		}
		public MRU(string name) : this()
		{
			Name	= name;
		}
	//	add item to list, shifting as necessary
		public void Add(string item)
		{
			if (item == null)
				return;
			if (item == "")
				return;
			// Builds the new order in a scratch array: the new item first, then old entries that
			// differ from it ignoring case, dropping any ninth. Example: [A, B, C] plus Add("b")
			// gives [b, A, C], Count 3.
			string[] nlist	= new string[MaxItems];
			nlist[0]		= item;
			string sitem	= item.ToUpper();
			int i;
		// shift all down
			int	j	= 1;
			for (i = 0; i < Count; i++)
			{
				if (List[i].ToUpper() != sitem)
				{
					if (j < MaxItems)
						nlist[j++] = List[i];
				}
			}
		//	copy back to source list
			for (i = 0; i < j; i++)
				List[i]	= nlist[i];
			Count	= j;
		}
		public void Load()
		{
			try
			{
				// Items sit under Item0, Item1 and so on; a stored Count above eight overruns List
				// and the catch resets Count to 0.
				Count	= GetRegInt(MruRegKey + Name, "Count", 0);
				for (int i = 0; i < Count; i++)
				{
					List[i]	= GetRegString(MruRegKey + Name, "Item" + i.ToString("D1"), "");
				}
			}
			catch
			{
				Count	= 0;
			}
		}
		public void Save()
		{
			try
			{
				SetRegInt(MruRegKey + Name, "Count", Count);
				for (int i = 0; i < Count; i++)
				{
					SetRegString(MruRegKey + Name, "Item" + i.ToString("D1"), List[i]);
				}
			}
			catch {}

		}
	//	retrieve value from registry
		private int GetRegInt(string regKey, string regVal, int def)
		{
			try
			{
				string	defString	= def.ToString();
				// Counts are saved as strings, hence the cast; a value of another registry type or
				// non-numeric text falls back to def.
				return	System.Convert.ToInt32((string)Registry.GetValue(regKey, regVal, defString));
			}
			catch
			{
				return	def;
			}
		}
	//	store value to registry
		private void SetRegInt(string regKey, string regVal, int val)
		{
			string	valString	= val.ToString();
			Registry.SetValue(regKey, regVal, valString, RegistryValueKind.String);
		}
		//	retrieve value from registry
		private string GetRegString(string regKey, string regVal, string sdef)
		{
			try
			{
				return	(string)Registry.GetValue(regKey, regVal, sdef);
			}
			catch
			{
				return	sdef;
			}
		}
		//	store value to registry
		private void SetRegString(string regKey, string regVal, string val)
		{
			Registry.SetValue(regKey, regVal, val, RegistryValueKind.String);
		}
	}
}
