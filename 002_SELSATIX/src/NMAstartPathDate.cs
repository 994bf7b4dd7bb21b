/*
 * Declares an empty class that has no fields, properties or methods.
 */
using UnityEngine;

public class NMAstartPathDate
{
}
