using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a single method that prints a line.
/// </summary>
public class JW_Try : MonoBehaviour {


    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public void Try_Print() {
        print("Try_Print");
    }
}
