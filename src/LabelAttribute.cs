/*
 * Declares an empty Unity PropertyAttribute with no fields or members.
 */
using UnityEngine;

public class LabelAttribute : PropertyAttribute
{
}
