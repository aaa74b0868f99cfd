/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using Utility;

public class SphereMono : MonoBehaviour
{

}
