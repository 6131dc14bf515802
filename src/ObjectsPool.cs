/*
 * Preallocates inactive copies of each configured prefab under this object, then hands them out
 * and takes them back instead of creating and destroying them. The static poolObjects list is kept
 * in step with elements, so index i in each refers to the same prefab. Push finds that index by
 * name and activates the first free copy. Pull returns a copy, and any pooled children under it,
 * to its parked state. Initialize must run before Push or Pull, since both read Instance and
 * poolObjects.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectsPool : MonoBehaviour {
    public static ObjectsPool Instance;

    public List<PoolElement> elements;
    private static List<List<PoolObject>> poolObjects;

    private void Awake() {
        Initialize();
    }

    public void Initialize() {
        Instance = this;

        // Replaces any previous pool contents, so copies from an earlier call are no longer
        // tracked by Push or Pull.
        poolObjects = new List<List<PoolObject>>();
        for (int i = 0; i != elements.Count; ++i) {
            InitPoolElement(elements[i]);
        }
    }

    public void Restart() {
        foreach (var element in poolObjects) {
            foreach (var poolObject in element) {
                if (poolObject.pushed)
                    Pull(poolObject.obj);
            }
        }
    }

    private void InitPoolElement(PoolElement element) {
        poolObjects.Add(new List<PoolObject>());

        var hasSurvivalComponent = element.obj.GetComponent<SurvivalObject>() != null;

        for (int i = 0; i != element.count; ++i) {
            var obj = Instantiate(element.obj) as Transform;

            obj.parent = transform;

            // Pull checks for this component on children to find pooled objects nested under
            // another pooled object.
            obj.gameObject.AddComponent<PushedObject>().Pushed = false;
            obj.gameObject.SetActive(false);

            if (hasSurvivalComponent) {
                obj.GetComponent<SurvivalObject>().SetTexture(GameController.Instance.Mode);
            }

            poolObjects[poolObjects.Count - 1].Add(new PoolObject { obj = obj });
        }
    }

    public void AddPoolElement(PoolElement element) {
        elements.Add(element);
        InitPoolElement(element);
    }

    /// <summary>
    /// Returns the first element whose prefab name equals obj.name, or -1; if names are duplicated,
    /// the later elements are never chosen.
    /// </summary>
    private static int GetObjectIndex(Transform obj) {
        for (int i = 0; i != Instance.elements.Count; ++i) {
            if (Instance.elements[i].obj.name == obj.name)
                return i;
        }

        return -1;
    }

    public static Transform Push(Transform obj) {
        return Push(obj, Vector3.zero, Quaternion.identity);
    }

    public static Transform Push(Transform obj, Vector3 pos, Quaternion rot) {
        var index = GetObjectIndex(obj);
        if (index < 0)
            return null;

        PoolObject poolObj = null;
        for (int i = 0; i != poolObjects[index].Count; ++i) {
            if (!poolObjects[index][i].pushed) {
                poolObj = poolObjects[index][i];
                break;
            }
        }

        // Every copy of this prefab is already in use; the pool does not grow, so the caller gets
        // null.
        if (poolObj == null)
            return null;

        poolObj.obj.gameObject.SetActive(true);
        poolObj.obj.GetComponent<PushedObject>().Pushed = true;

        poolObj.obj.parent = null;
        poolObj.obj.position = pos;
        poolObj.obj.rotation = rot;
        poolObj.pushed = true;

        return poolObj.obj;
    }

    private static PoolObject GetPoolObject(Transform obj) {
        foreach (var element in poolObjects) {
            foreach (var poolObj in element) {
                if (poolObj.obj == obj)
                    return poolObj;
            }
        }

        return null;
    }

    public static void Pull(Transform obj) {
        for (int i = 0; i != obj.childCount; ++i) {
            var child = obj.GetChild(i);
            if (PushedObject.IsPushedObject(child.gameObject)) {
                Pull(child);
                // A pulled child is reparented under the pool, so the next child shifts into slot
                // i and must be checked again.
                --i;
            }
        }

        var poolObj = GetPoolObject(obj);
        // Objects the pool did not create are left in place after their pooled children have been
        // pulled.
        if (poolObj == null)
            return;

        poolObj.obj.parent = Instance.transform;
        poolObj.obj.localPosition = Vector3.zero;
        poolObj.obj.gameObject.SetActive(false);
        poolObj.obj.GetComponent<PushedObject>().Pushed = false;
        poolObj.pushed = false;
    }

    [System.Serializable]
    public class PoolElement {
        public Transform obj;
        public int count;
    }

    public class PoolObject {
        public Transform obj;
        public bool pushed;
    }
}
