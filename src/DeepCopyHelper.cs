/*
 * Makes a reflection-based copy that shares no references with the source. Immutable leaf values
 * are returned as they are, and arrays are rebuilt element by element. Any other object is created
 * without running a constructor, then each instance field gets its own recursive copy.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

//--------------------------------------------------------------
//
// DeepCopyHelper
// [DeepCopyHelper.cs]
//	データクラス(配列・リスト・クラス・構造体)の中身まで複製する
//
//--------------------------------------------------------------
public static class DeepCopyHelper
{
	/// <summary>
	/// 中身まで複製したものを返す(元とは参照を共有しない)
	/// </summary>
	public static T DeepCopy<T>(T _src)
	{
		return (T)Copy(_src);
	}

	private static object Copy(object _src)
	{
		if (_src == null)
		{
			return null;
		}

		Type type = _src.GetType();
		// 変更できない値はそのまま
		if (type.IsPrimitive || type.IsEnum || _src is string || _src is decimal || _src is DateTime)
		{
			return _src;
		}

		// 配列は要素ごとに複製
		if (_src is Array array)
		{
			Array dst = Array.CreateInstance(type.GetElementType(), array.Length);
			for (int i = 0; i < array.Length; i++)
			{
				dst.SetValue(Copy(array.GetValue(i)), i);
			}
			return dst;
		}

		// クラス・構造体(Listも含む)はフィールドごとに複製
		object copy = RuntimeHelpers.GetUninitializedObject(type);
		// Each level of the type chain lists only its own fields, so private fields declared in
		// base classes are copied once each.
		for (Type t = type; t != null; t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				field.SetValue(copy, Copy(field.GetValue(_src)));
			}
		}
		return copy;
	}
}
