/*
 * Registers itself as the LuaFileUtils instance and reads Lua source from asset bundles in zipMap,
 * picked by process bitness. When beZip is off, it reads from disk instead.
 */
using LuaInterface;
using System.IO;
using UnityEngine;

public class LuaLoader : LuaFileUtils
{
    public static string mode = string.Empty;

    public LuaLoader()
    {
        LuaFileUtils.instance = this;
        beZip = true;
        mode = AppConst.Is32Bit ? "lua32" : "lua64";
    }


    public override byte[] ReadFile(string fileName)
    {
        if(beZip)
        {
            string zipName = mode;

            if (fileName.IndexOf('/') != -1)
            {
                // Only the first folder and the file name count: on 64-bit, "sys/ui/Main.lua"
                // looks in bundle "lua64_sys" for the asset "Main.lua.bytes".
                zipName = zipName + "_" + fileName.Split('/')[0];
            }

            AssetBundle zip = null;

            if(!zipMap.TryGetValue(zipName.ToLower(), out zip))
            {
                return null;
            }

            fileName = Path.GetFileNameWithoutExtension(fileName);
            fileName += ".lua.bytes";
            TextAsset lua = zip.LoadAsset<TextAsset>(fileName);
            if (lua == null)
            {
                return null;
            }
            byte[] content = lua.bytes;
            // The bytes are read before the asset is unloaded.
            Resources.UnloadAsset(lua);
            return content;
        }

        string path = FindFile(fileName);

        if (!string.IsNullOrEmpty(path) && File.Exists(path))
        {
            return File.ReadAllBytes(path);
        }

        return null;
    }
}
