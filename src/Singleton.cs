/*
 * Base class that gives type T a static Instance, which finds and caches a scene object of type T
 * on first use, logging an error and returning null if none exists.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
  protected static T instance;
  public static T Instance {
    get {
        if (instance == null) {
            instance = (T) FindObjectOfType(typeof(T));
            if (instance == null) {
               Debug.LogError("An instance of " +typeof(T)+
                  " is needed in the scene, but there is none.");
            }
         }
         return instance;
      }
   }
}
