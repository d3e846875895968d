// Stand-in for the Unity engine (UnityEngine): what a placeholder prefab must not carry. A prefab
// holds neither the objects that the code makes and names itself, nor the scripts that it adds
// itself; and an asset the code casts to a texture is one. These are read once from the IL of the
// class that makes the look-up (the first caller outside this stand-in, with its nested classes):
// the names it gives with `name = "..."` (or "..." + a number) and those of the copies of prefabs it
// loads by a path ("<last part>(Clone)"), the scripts of its own assembly it gives to AddComponent,
// and the paths it gives to Resources.Load(path) and casts to an asset type. Also the fields a class
// sets itself outside its constructors, which a prefab therefore did not wire. The copies it loads
// (or names) are the windows in which a bare look-up of its own is grown.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    internal static class CodeScan
    {
        sealed class Found
        {
            public readonly HashSet<string> Names = new HashSet<string>();
            public readonly List<string> NamePrefixes = new List<string>();
            public readonly HashSet<Type> Added = new HashSet<Type>();
            public readonly List<KeyValuePair<string, Type>> Loads = new List<KeyValuePair<string, Type>>();
            public readonly HashSet<int> Stored = new HashSet<int>();
            public Assembly Assembly;
        }

        static readonly Dictionary<Type, Found> s_Scanned = new Dictionary<Type, Found>();
        static Dictionary<short, OpCode> s_OpCodes;

        // What a class (with its nested classes) holds, read once.
        static Found Of(Type type)
        {
            while (type.DeclaringType != null) type = type.DeclaringType;
            Found found;
            if (!s_Scanned.TryGetValue(type, out found)) s_Scanned[type] = found = Scan(type);
            return found;
        }

        // The code that made the look-up.
        static Found Caller()
        {
            Assembly engine = typeof(CodeScan).Assembly;
            foreach (StackFrame frame in new StackTrace(false).GetFrames())
            {
                MethodBase m = frame.GetMethod();
                Type type = m == null ? null : m.DeclaringType;
                if (type == null || type.Assembly == engine) continue;
                return Of(type);
            }
            return new Found();
        }

        /// <summary>An object so named (or one of the path's parts) is one the code makes itself.</summary>
        public static bool Names(string path)
        {
            Found code = Caller();
            if (code.Names.Contains(path)) return true;
            foreach (string part in path.Split('/'))
            {
                if (code.Names.Contains(part)) return true;
                foreach (string prefix in code.NamePrefixes)
                    if (part.Length > prefix.Length && part.StartsWith(prefix) && char.IsDigit(part[prefix.Length])) return true;
            }
            return false;
        }

        /// <summary>The code adds this script of its own itself.</summary>
        public static bool Adds(Type type) { return Caller().Added.Contains(type); }

        /// <summary>The code loads the prefab of this window by its path (or names the copy itself).</summary>
        public static bool Loads(string window) { return Caller().Names.Contains(window); }

        /// <summary>The field is one of the calling code's own scripts (its assembly's), and no class
        /// of the stand-ins, and that class does not set it itself (outside its constructors).</summary>
        public static bool Wired(FieldInfo field)
        {
            return Caller().Assembly == field.DeclaringType.Assembly && !Of(field.DeclaringType).Stored.Contains(field.MetadataToken);
        }

        /// <summary>The asset type the code casts what Resources.Load(path) gives to, or null.</summary>
        public static Type LoadedAs(string path)
        {
            foreach (KeyValuePair<string, Type> load in Caller().Loads)
                if (path.StartsWith(load.Key)) return load.Value;
            return null;
        }

        static Found Scan(Type scanned)
        {
            Assembly assembly = scanned.Assembly;
            Found found = new Found { Assembly = assembly };
            if (s_OpCodes == null)
            {
                s_OpCodes = new Dictionary<short, OpCode>();
                foreach (FieldInfo f in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    OpCode op = (OpCode)f.GetValue(null);
                    s_OpCodes[op.Value] = op;
                }
            }
            List<Type> types = new List<Type> { scanned };
            for (int n = 0; n < types.Count; n++) types.AddRange(types[n].GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic));
            foreach (Type type in types)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                List<MethodBase> methods = new List<MethodBase>(type.GetMethods(all));
                methods.AddRange(type.GetConstructors(all));
                foreach (MethodBase method in methods)
                {
                    try { ScanMethod(method, assembly, found); }
                    catch (Exception) { }
                }
            }
            return found;
        }

        static void ScanMethod(MethodBase method, Assembly assembly, Found found)
        {
            MethodBody body = method.GetMethodBody();
            if (body == null) return;
            byte[] il = body.GetILAsByteArray();
            Module module = method.Module;
            Type[] typeArgs = method.DeclaringType.IsGenericType ? method.DeclaringType.GetGenericArguments() : null;
            Type[] methodArgs = method.IsGenericMethod ? method.GetGenericArguments() : null;
            // The first text literal since the last call that was not a string concatenation.
            string literal = null;
            bool joined = false;
            string loaded = null;
            // The last text literal, which a call taking a path may take after other calls.
            string path = null;
            // The locals and fields that hold an object the method made (Instantiate, new
            // GameObject); the one loaded last before the literal is the object named.
            HashSet<string> made = new HashSet<string>();
            string slot = null, named = null;
            bool making = false;
            for (int i = 0; i < il.Length; )
            {
                short value = il[i] == 0xFE ? unchecked((short)(0xFE00 | il[i + 1])) : il[i];
                i += il[i] == 0xFE ? 2 : 1;
                OpCode op = s_OpCodes[value];
                int operand = op.OperandType == OperandType.InlineNone ? 0 : BitConverter.ToInt32(il, Math.Min(i, il.Length - 4));
                string pending = loaded, local = Local(op, il, i);
                bool wasMaking = making;
                loaded = null;
                making = false;
                if (local != null && op.Name.StartsWith("st") || op == OpCodes.Stfld)
                {
                    if (wasMaking) made.Add(local ?? "F" + operand);
                    if (op == OpCodes.Stfld && !method.IsConstructor) found.Stored.Add(module.ResolveField(operand, typeArgs, methodArgs).MetadataToken);
                }
                else if (local != null || op == OpCodes.Ldfld)
                    slot = local ?? "F" + operand;
                else if (op == OpCodes.Ldstr)
                {
                    string text = path = module.ResolveString(operand);
                    if (literal == null) { literal = text; joined = false; named = slot; }
                }
                else if (op == OpCodes.Isinst || op == OpCodes.Castclass)
                {
                    making = wasMaking;
                    Type to = module.ResolveType(operand, typeArgs, methodArgs);
                    if (pending != null && typeof(Object).IsAssignableFrom(to) && to != typeof(GameObject) && !typeof(Component).IsAssignableFrom(to))
                        found.Loads.Add(new KeyValuePair<string, Type>(pending, to));
                }
                else if (op == OpCodes.Call || op == OpCodes.Callvirt || op == OpCodes.Newobj)
                {
                    MethodBase called = module.ResolveMethod(operand, typeArgs, methodArgs);
                    if (called.DeclaringType == typeof(string) && called.Name == "Concat" || called.Name == "ToString")
                        joined = true;
                    else
                    {
                        making = called.Name == "Instantiate" && called.DeclaringType == typeof(Object) || called.DeclaringType == typeof(GameObject) && op == OpCodes.Newobj;
                        if (called.Name == "set_name" && typeof(Object).IsAssignableFrom(called.DeclaringType) && literal != null && named != null && made.Contains(named))
                        {
                            if (joined) found.NamePrefixes.Add(literal); else found.Names.Add(literal);
                        }
                        else if (called.Name == "AddComponent" && called.DeclaringType == typeof(GameObject))
                        {
                            Type added = called.IsGenericMethod ? called.GetGenericArguments()[0]
                                : literal != null && !joined ? Engine.FindType(literal) : null;
                            if (added != null && added.Assembly == assembly) found.Added.Add(added);
                        }
                        else if (called.Name == "Load" && called.DeclaringType == typeof(Resources) && called.GetParameters().Length == 1 && literal != null)
                            loaded = literal;
                        // A prefab the code loads by its path: its copies are named after it.
                        if (path != null && !path.EndsWith("/") && called.GetParameters().Length > 0 && called.GetParameters()[0].Name == "path")
                            found.Names.Add(path.Substring(path.LastIndexOf('/') + 1) + "(Clone)");
                        literal = null;
                    }
                }
                i += OperandSize(op, il, i);
            }
        }

        // "L" and the local's index for ldloc/stloc in any of their forms, else null.
        static string Local(OpCode op, byte[] il, int at)
        {
            if (!op.Name.StartsWith("ldloc") && !op.Name.StartsWith("stloc") || op.Name.StartsWith("ldloca")) return null;
            if (op.OperandType == OperandType.ShortInlineVar) return "L" + il[at];
            if (op.OperandType == OperandType.InlineVar) return "L" + BitConverter.ToUInt16(il, at);
            return "L" + op.Name.Substring(op.Name.Length - 1);
        }

        static int OperandSize(OpCode op, byte[] il, int at)
        {
            switch (op.OperandType)
            {
                case OperandType.InlineNone: return 0;
                case OperandType.ShortInlineBrTarget:
                case OperandType.ShortInlineI:
                case OperandType.ShortInlineVar: return 1;
                case OperandType.InlineVar: return 2;
                case OperandType.InlineI8:
                case OperandType.InlineR: return 8;
                case OperandType.InlineSwitch: return 4 + 4 * BitConverter.ToInt32(il, at);
                default: return 4;
            }
        }
    }
}
