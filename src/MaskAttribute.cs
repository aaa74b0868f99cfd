/*
 * Declares a Unity PropertyAttribute with no fields and an empty constructor.
 */
using UnityEngine;

public class MaskAttribute : PropertyAttribute
{
	public MaskAttribute ()
	{
		
	}
}
