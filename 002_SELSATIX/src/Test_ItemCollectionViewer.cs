/*
 * Declares an empty Unity component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test_ItemCollectionViewer : MonoBehaviour
{
     
}
