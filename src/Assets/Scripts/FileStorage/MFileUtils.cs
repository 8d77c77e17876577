/*
 * Saves and reads whole text files under Unity's persistent data path, building each path from
 * that folder, a string from A.f.cy and the given name.
 */
#define FREE_PUBLISH
using System.IO;
using UnityEngine;

namespace Assets.Scripts.FileStorage
{
    public class MFileUtils
    {
        public static void SaveData(string filename, string filedata)
        {
            File.WriteAllText(GetLocalPath(filename), filedata);
        }

        public static string ReadData(string filename)
        {
            // A missing file reads as an empty string instead of throwing.
            if (File.Exists(GetLocalPath(filename)))
            {
                return File.ReadAllText(GetLocalPath(filename));
            }

            return string.Empty;
        }

        public static string GetLocalPath(string filename)
        {
            return Application.persistentDataPath + A.f.cy(3691) + filename;
        }
    }

}
