/*
 * Forwards method calls to Android Java objects. On Android only, it keeps one Java object per
 * class name, creating it on first use. It then runs the named method with the given arguments on
 * the Unity activity's UI thread. On other platforms it returns at once, and exceptions raised
 * while setting up the call are logged as warnings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AN_ProxyPool  {
	
	
	
	public const string DATA_SPLITTER = "|";
	public const string DATA_EOF = "endofline";

	private static Dictionary<string, AndroidJavaObject> javaObjects = new Dictionary<string, AndroidJavaObject>();

    public static void CallStatic(string className, string methodName, params object[] args) {
        if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		
		Debug.Log("[ProxyPool] " + className + " " + methodName);
		try {

			AndroidJavaObject proxy;
			// The cache means each class's Java constructor runs only once, and later calls with
			// the same name reuse that object.
			if(javaObjects.ContainsKey(className)) {
				proxy = javaObjects[className];
			} else {
				proxy = new AndroidJavaObject(className);
				javaObjects.Add(className, proxy);
			}

            // 获取unity activity 
		    var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	        var unityActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

			// The proxy call is posted to the Android UI thread, so it may run after CallStatic
			// has already returned.
			unityActivity.Call("runOnUiThread", new object []{ 
                                 new AndroidJavaRunnable(() => { 
                                        proxy.Call(methodName, args);
                                      })
			});			

		} catch(Exception ex) {			
			Debug.LogWarning(ex.Message);
		}
        
    }

	}
