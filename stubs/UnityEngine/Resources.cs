// Stand-in for the Unity engine: Resources.Load reads placeholder prefabs, plain text files at
// <AppContext.BaseDirectory>/Resources/<path>.prefab, one object per line:
//     /  RectTransform                        (the root, first)
//     Model  ParticleSystem                   (child "Model" of the root)
//     Model/Body  MeshRenderer Animation(born=1.2,move)
// Each line is a path, then component type names, split on white space (none inside a name). Parents come
// before children; child order is line order; '#' lines and blank lines are skipped. The result is a
// template: not live, cloned by Instantiate.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> sTemplates = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        /// <summary>The template for the path (read once, then cached); null when there is no such file.</summary>
        public static Object Load(string path)
        {
            GameObject template;
            if (sTemplates.TryGetValue(path, out template))
            {
                return template;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            if (!File.Exists(file))
            {
                return null;
            }
            bool building = Engine.sBuildingTemplate;
            Engine.sBuildingTemplate = true;
            try
            {
                template = Parse(Path.GetFileNameWithoutExtension(path), File.ReadAllLines(file));
            }
            finally
            {
                Engine.sBuildingTemplate = building;
            }
            sTemplates[path] = template;
            return template;
        }

        private static GameObject Parse(string rootName, string[] lines)
        {
            Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
            GameObject root = null;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                string path = tokens[0];
                GameObject go;
                if (path == "/")
                {
                    go = new GameObject(rootName);
                    root = go;
                }
                else
                {
                    int slash = path.LastIndexOf('/');
                    string parentPath = slash < 0 ? "/" : path.Substring(0, slash);
                    go = new GameObject(path.Substring(slash + 1));
                    go.transform.SetParent(byPath[parentPath].transform, false);
                }
                byPath[path] = go;
                for (int t = 1; t < tokens.Length; t++)
                {
                    AddFromSpec(go, tokens[t]);
                }
            }
            return root;
        }

        private static void AddFromSpec(GameObject go, string spec)
        {
            string typeName = spec;
            string args = null;
            int open = spec.IndexOf('(');
            if (open >= 0)
            {
                typeName = spec.Substring(0, open);
                args = spec.Substring(open + 1, spec.LastIndexOf(')') - open - 1);
            }
            Type type = FindType(typeName);
            if (type == null)
            {
                Debug.LogWarning("Prefab component type not found: " + typeName);
                return;
            }
            Component c = go.AddComponent(type);
            Renderer r = c as Renderer;
            if (r != null)
            {
                // A Unity prefab keeps the material it was saved with. Here each renderer instead
                // gets a new material on the "Standard" shader, named "Standard", so no two
                // renderers in a template share one.
                r.sharedMaterial = new Material(Shader.Find("Standard"));
            }
            Animation anim = c as Animation;
            if (anim != null && args != null)
            {
                string[] clips = args.Split(',');
                for (int i = 0; i < clips.Length; i++)
                {
                    string clip = clips[i];
                    if (clip.Length == 0)
                    {
                        continue;
                    }
                    int eq = clip.IndexOf('=');
                    if (eq < 0)
                    {
                        anim.AddClip(clip, 0f);
                    }
                    else
                    {
                        anim.AddClip(clip.Substring(0, eq), float.Parse(clip.Substring(eq + 1), System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        /// <summary>UnityEngine.X, then a simple or full name in any loaded assembly.</summary>
        private static Type FindType(string name)
        {
            Type type;
            if (sTypes.TryGetValue(name, out type))
            {
                return type;
            }
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            string[] candidates = new string[] { "UnityEngine." + name, name };
            for (int c = 0; c < candidates.Length && type == null; c++)
            {
                for (int a = 0; a < assemblies.Length && type == null; a++)
                {
                    type = assemblies[a].GetType(candidates[c]);
                }
            }
            for (int a = 0; a < assemblies.Length && type == null; a++)
            {
                Type[] types;
                try
                {
                    types = assemblies[a].GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                for (int i = 0; i < types.Length; i++)
                {
                    if (types[i] != null && types[i].Name == name && typeof(Component).IsAssignableFrom(types[i]))
                    {
                        type = types[i];
                        break;
                    }
                }
            }
            sTypes[name] = type;
            return type;
        }
    }
}
