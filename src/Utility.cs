/*
 * Shared helpers: one lazily seeded random generator used by all callers, array copying, and
 * conversion between float arrays and comma-separated text.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;

public class Utility{
	private static System.Random rng;
	
	public static readonly DateTime UNIX_EPOCH = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
	
	public Utility()
	{
	}
	public static double NextDouble(){
		// The generator is created on first use, seeded with the current Unix second; call
		// setRandomSeed beforehand for a repeatable run.
		rng=rng==null?new System.Random(UnixTime()):rng;
		return rng.NextDouble();	
	}
	
	public static void setRandomSeed(int s){
		rng=new System.Random(s);
	}
	
	
	public static int UnixTime(){
		System.DateTime now=System.DateTime.UtcNow;
		double timeSpan=(now-UNIX_EPOCH).TotalSeconds;
		return (int)timeSpan;
	}
	
	//copy array
	public static float[] CopyArray(float[] origin){
		float[] copy=new float[origin.Length];
		for(int i=0;i<copy.Length;i++){
			copy[i]=origin[i];	
		}
		return copy;
	}
	
	public static string ArrayString(float[] array){
		string s=string.Empty;
		for(int i=0;i<array.Length;i++){
			// The floats are formatted with the invariant culture, so a decimal comma never meets
			// the field separator; CsvToArray parses them the same way.
			s+=array[i].ToString(CultureInfo.InvariantCulture);
			if(i+1!=array.Length){
				s+=",";	
			}
		}
		// An empty array gives an empty string, and [1.5, -2] gives "1.5,-2".
		return s;
	}
	
	public static float[] CsvToArray(string csv){
		// An empty string splits into one empty field, and float.Parse then throws.
		string[] t=csv.Split(new char[]{','});
		float[] a=new float[t.Length];
		for(int i=0;i<a.Length;i++){
			a[i]=float.Parse(t[i],CultureInfo.InvariantCulture);
		}
		return CopyArray(a);
	}
	
	public static void save(string path,string str){
		StreamWriter sw=new StreamWriter(path,false,Encoding.GetEncoding("utf-8"));
		// Overwrites the file; WriteLine adds a trailing newline.
		sw.WriteLine(str);
		sw.Close();
	}
}
