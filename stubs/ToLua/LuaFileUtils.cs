// Stand-in for the ToLua library (LuaInterface), handed on to KeraLua: finds and reads Lua files.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LuaInterface
{
    public class LuaFileUtils
    {
        protected static LuaFileUtils instance;

        public static LuaFileUtils Instance
        {
            get
            {
                if (instance == null) instance = new LuaFileUtils();
                return instance;
            }
        }

        public bool beZip = false;
        protected Dictionary<string, AssetBundle> zipMap = new Dictionary<string, AssetBundle>();

        // Full path of the file in LuaConst.luaDir or LuaConst.toluaDir, or null.
        public virtual string FindFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return null;
            if (!fileName.EndsWith(".lua")) fileName += ".lua";
            foreach (string dir in new string[] { LuaConst.luaDir, LuaConst.toluaDir })
            {
                string path = Path.Combine(dir, fileName);
                if (File.Exists(path)) return Path.GetFullPath(path);
            }
            return null;
        }

        /// <summary>
        /// Reads only from disk: beZip and the bundles AddSearchBundle stores are never consulted,
        /// unlike ToLua, where beZip reads from those bundles.
        /// </summary>
        public virtual byte[] ReadFile(string fileName)
        {
            string path = FindFile(fileName);
            return path == null ? null : File.ReadAllBytes(path);
        }

        public void AddSearchBundle(string name, AssetBundle bundle)
        {
            zipMap[name] = bundle;
        }
    }
}
