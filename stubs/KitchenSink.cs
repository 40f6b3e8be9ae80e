// Stand-in for the web-view plug-in's demo helper: draws the demo's Back control through the
// engine stand-in's GUI, which records it for the host.
using UnityEngine;

public static class KitchenSink
{
    public static void OnGUIBack()
    {
        GUI.Button(new Rect(10, 10, 150, 60), "Back");
    }
}
