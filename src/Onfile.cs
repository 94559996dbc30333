/*
 * Save-file helpers in which each value lives in its own text file, written as one line and read
 * back from the first line. Loaders fall back to a default when the file can't be opened or holds
 * no usable line: 0 for LoadNum, -1 for LoadManuml, and the current local time for loadFile.
 */
using UnityEngine;
using System.IO;

public class Onfile 
{
	/// <summary>
	/// Creates the file or appends to it, so a caller that wants a single value deletes the file
	/// first.
	/// </summary>
	public void CreatFile(string path,string name,string info)
	{
		StreamWriter sw;
		FileInfo t=new FileInfo(path+"/"+name);
		if(!t.Exists)
		{
			sw=t.CreateText();
		}
		else
		{
			sw=t.AppendText();
		}
		sw.WriteLine(info);
		sw.Close();
		sw.Dispose();
	}

	private float num;
	public float LoadNum(string path ,string name )
	{
		StreamReader sr=null;
		try
		{
			sr=File.OpenText(path+"/"+name );
		}
		catch
		{
			return 0;
		}
		string line=sr.ReadLine();
		// The pattern accepts an optional minus, digits, an optional dot and more digits, such as
		// "-12.5" or "7"; other text gives 0.
		if(line!=null&&System.Text.RegularExpressions.Regex.IsMatch(line,@"^[-]?\d+[.]?\d*$"))
		{
			num=float.Parse(line);
		}
		else
		{
			num=0;
		}
		sr.Close();
		sr.Dispose();
		if(line==null)
		{
			return 0;
		}
		
		return num;
	}
	public System.DateTime loadFile(string path,string name)
	{
		StreamReader sr=null;
		try
		{
			sr=File.OpenText(path+"/"+name);
		}
		catch
		{
			// Both a missing file and an unparsable line fall back to now, which Main reads as no
			// time away.
			return System.DateTime.Now.ToLocalTime();
		}
		string line=sr.ReadLine();
	
		sr.Close();
		sr.Dispose();
		if(line==null)
		{
			return System.DateTime.Now.ToLocalTime();
		}
		try
		{
			return System.DateTime.Parse(line);
		}
		catch
		{
			return System.DateTime.Now.ToLocalTime();
		}
	}




	private int manual;
	public int LoadManuml(string path,string name)
	{
	
		StreamReader sr=null;
		try
		{
			sr=File.OpenText(path+"/"+name);
		}
		catch
		{
			return -1;
		}
		string line=sr.ReadLine();
		if(line!=null&&System.Text.RegularExpressions.Regex.IsMatch(line,@"^[-]?\d+[.]?\d*$"))
		{
			manual=int.Parse(line);
		}
		else
		{
			manual=-1;
		}
		sr.Close();
		sr.Dispose();
		if(line==null)
		{
			return -1;
		}
		return manual;
	}



	/// <summary>
	/// File.Delete does nothing when the file is missing, so calling it before the first save does
	/// not throw.
	/// </summary>
	public void DeleteFile(string path,string name)
	{
		System.IO.File.Delete(path+"//"+name);
	}


}
