/*
 * Draws on-screen counts, rebuilt on every GUI pass, of all loaded Unity objects and of textures,
 * audio clips, meshes, materials, game objects and components.
 */
using UnityEngine;
using System;

public class AllTextureClass : MonoBehaviour {
	void OnGUI(){
		// FindObjectsOfTypeAll includes assets and inactive objects, not only those in open
		// scenes.
		GUILayout.Label("Total # of objects of all types: " + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object)).Length); 
		GUILayout.Label("Total # of Textures:" + Resources.FindObjectsOfTypeAll(typeof(Texture)).Length); 
		GUILayout.Label("Total # of AudioClips: " + Resources.FindObjectsOfTypeAll(typeof(AudioClip)).Length); 
		GUILayout.Label("Total # of Meshes: " + Resources.FindObjectsOfTypeAll(typeof(Mesh)).Length); 
		GUILayout.Label("Total # of Materials: " + Resources.FindObjectsOfTypeAll(typeof(Material)).Length); 
		GUILayout.Label("Total # of GameObjects: " + Resources.FindObjectsOfTypeAll(typeof(GameObject)).Length); 
		GUILayout.Label("Total # of Components: " + Resources.FindObjectsOfTypeAll(typeof(Component)).Length);
	}
}
