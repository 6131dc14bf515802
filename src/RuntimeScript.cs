/*
 * Creates one shared plugin runtime object from a prefab and keeps it across scene loads. The
 * static field is shared by all copies of this script, so a second copy in a later scene finds it
 * already set and creates nothing.
 */
using UnityEngine;

public class RuntimeScript : MonoBehaviour {
	
    private static GameObject _singlePluginRuntime;
    public GameObject singlePluginRuntimePrefab;

    public RuntimeScript()
    {	
    }

	// Use this for initialization
	void Start () 
    {
        Tools.Assert(_singlePluginRuntime == null, "_singlePluginRuntime == null pre create", this);
        // Unity's implicit bool on objects is false for null or destroyed, so creation needs no
        // existing runtime and an assigned prefab.
        if ( !_singlePluginRuntime && singlePluginRuntimePrefab)
        {
            _singlePluginRuntime = Instantiate(singlePluginRuntimePrefab) as GameObject;
            if (_singlePluginRuntime)
            {
                // Without this, loading the next scene would destroy the runtime, and the static
                // field would then read as null.
                DontDestroyOnLoad(_singlePluginRuntime);
            }
            Tools.Assert(_singlePluginRuntime != null, "_singlePluginRuntime != null when create", this);
        }
        
        Tools.Assert(_singlePluginRuntime != null, "_singlePluginRuntime != null post create", this);
    }

    void OnDestroy()
    {
        Tools.AssertNotEquals(_singlePluginRuntime, null, "_singlePluginRuntime != null when destroy", this);
    }
}
