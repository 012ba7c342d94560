using UnityEngine;

//--------------------------------------------------------------
//
// ColorPalet
// [ColorPalet.cs]
//	よく使う色
//
//--------------------------------------------------------------
public static class ColorPalet
{
	/// <summary>
	/// Color can't be const, so these are static readonly. Being structs, they can't be changed
	/// through these fields.
	/// </summary>
	public static readonly Color white		= new Color(1f, 1f, 1f, 1f);
	public static readonly Color black		= new Color(0f, 0f, 0f, 1f);
	public static readonly Color gray		= new Color(0.5f, 0.5f, 0.5f, 1f);
	public static readonly Color red		= new Color(1f, 0f, 0f, 1f);
	public static readonly Color green		= new Color(0f, 1f, 0f, 1f);
	public static readonly Color blue		= new Color(0f, 0f, 1f, 1f);
	public static readonly Color yellow		= new Color(1f, 1f, 0f, 1f);
	public static readonly Color cyan		= new Color(0f, 1f, 1f, 1f);
	public static readonly Color magenta	= new Color(1f, 0f, 1f, 1f);
	public static readonly Color lightblue	= new Color(0.5f, 0.8f, 1f, 1f);
	public static readonly Color lightgreen	= new Color(0.5f, 1f, 0.5f, 1f);
}
