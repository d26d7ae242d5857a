/*
 * Empty component; its OnGUI handler draws nothing.
 */
using UnityEngine;

public class BBEditorController : MonoBehaviour {
    void OnGUI() {
    }
}
