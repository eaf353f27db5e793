using UnityEngine;

public class TG_Instance : MyTools_GenericSingleton<TG_Instance>
{
    /// <summary>
    /// Static, so these values belong to the type rather than to the singleton instance.
    /// </summary>
    public static string map;
    public static int random;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
