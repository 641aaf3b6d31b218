/*
 * Holds an inspector-editable default for one Remote Config key, and Value returns the field that
 * matches its type.
 */
using System;
using UnityEngine;

[Serializable]
public class RemoteConfigParameter
{
	public string key;

	public ParamType type;
	public int intValue;
	public float floatValue;
	public string stringValue;
	public string boolValue;

	public enum ParamType
    {
        intType = 0,
        floatType = 5,
        stringType = 10,
        boolType = 15
    }

	public object Value
	{
		get
		{
			switch (type)
			{
				case ParamType.intType: return intValue;
				case ParamType.floatType: return floatValue;
				// boolValue is a string, so a string object is returned here.
				case ParamType.boolType: return boolValue;
				default: return stringValue;
			}
		}
	}
}
