// The start: plays the engine's part on the stand-in. It builds the scenes, loads the first one and
// passes the player's input, the triggers and the animation events to the scripts, one command a
// line from standard input:
//   OBJECT METHOD [ARGS...]   call METHOD on the named active object's components
//   wait SECONDS              run that much game time
//   show OBJECT               print the object's state
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The first argument picks the scene, 0 when there is none, and int.Parse throws on a
    /// non-number. Scenes must be registered before LoadScene so that the number has a builder.
    /// </summary>
    public static void Main(string[] args)
    {
        Scenes.Register();
        EngineLoop.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 0);
        EngineLoop.Step();
        string line;
        // Reading stops at end of input, when ReadLine returns null. Blank lines are skipped
        // without an echo, and every other line is echoed with "> " so the output reads as a
        // transcript.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line);
                Execute(line);
            }
        }
    }

    /// <summary>
    /// Follows one command line, then runs frames.
    /// </summary>
    public static void Execute(string line)
    {
        // A run of spaces and tabs counts as one separator, so "  Door   Open" gives two words.
        // Main never passes a blank line, so words has at least one entry.
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // A line is a wait only when it has two words and the second parses as an
        // invariant-culture number, as in "wait 1.5". "wait x" falls through and is looked up as
        // an object named wait.
        if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            EngineLoop.Run(seconds);
            return;
        }
        // The name is the second word after show and the first word otherwise. A one-word line
        // looks up null.
        GameObject target = Find(words.Length > 1 ? words[words[0] == "show" ? 1 : 0] : null);
        if (target == null)
        {
            Console.WriteLine("no such object: " + line);
            return;
        }
        if (words[0] == "show")
        {
            Show(target);
            return;
        }
        // An object that is active itself but sits under an inactive parent is refused too. show
        // is handled above this check, so it still prints inactive objects.
        if (!target.activeInHierarchy)
        {
            Console.WriteLine("inactive object: " + line);
            return;
        }
        // Call returns false only when no component has an overload whose parameters the words can
        // be read as. A method that throws still counts as called.
        if (!Call(target, words[1], words.Skip(2).ToArray()))
        {
            Console.WriteLine("no such method: " + line);
            return;
        }
        // Only a successful call steps here, while show and the error cases do not.
        EngineLoop.Step();
    }

    public static GameObject Find(string name)
    {
        // The match is exact and case-sensitive. When names repeat, the first object in
        // SceneObjects wins, and null comes back when nothing matches.
        return EngineLoop.SceneObjects.FirstOrDefault(g => g.name == name);
    }

    /// <summary>
    /// Calls the method, public or not, on each component that has one whose parameters the
    /// arguments can be read as, as SendMessage, a button or an animation event would.
    /// </summary>
    static bool Call(GameObject target, string method, string[] args)
    {
        bool called = false;
        // Every component is tried, so a method found on two components runs on both, in
        // GetComponents order.
        foreach (Component component in target.GetComponents<Component>())
        {
            MethodInfo m = null;
            object[] values = null;
            // DeclaredOnly makes the loop visit the concrete type first and then each base type. A
            // subclass method is found before a same-named base one, and private base-class
            // methods, which GetMethods on the derived type omits, are still reached.
            for (Type type = component.GetType(); type != null && m == null; type = type.BaseType)
            {
                // Among overloads declared at one level, the first one Read accepts is used.
                // GetMethods returns them in no guaranteed order.
                foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(c => c.Name == method))
                {
                    values = Read(candidate.GetParameters(), args);
                    if (values != null)
                    {
                        m = candidate;
                        break;
                    }
                }
            }
            if (m == null)
            {
                continue;
            }
            called = true;
            try
            {
                object result = m.Invoke(component, values);
                if (m.ReturnType != typeof(void))
                {
                    Console.WriteLine(method + " returned " + Format(result));
                }
            }
            catch (TargetInvocationException e)
            {
                // Invoke wraps what the method throws in a TargetInvocationException. The inner
                // exception is stored in EngineLoop.Errors and printed, and the remaining
                // components are still tried.
                EngineLoop.Errors.Add(e.InnerException);
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
        return called;
    }

    static object[] Read(ParameterInfo[] parameters, string[] args)
    {
        object[] values = new object[parameters.Length];
        int next = 0;
        for (int i = 0; i < parameters.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            string arg = next < args.Length ? args[next] : null;
            // A class with a parameterless constructor that is not a UnityEngine.Object gets a new
            // instance and uses no word. string has no such constructor, so it still reads its
            // word.
            if (type.IsClass && type.GetConstructor(Type.EmptyTypes) != null && !typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                values[i] = Activator.CreateInstance(type);
                continue;
            }
            // When the words run out, the parameter takes its declared default; if it has none,
            // this overload is rejected.
            if (arg == null)
            {
                if (!parameters[i].HasDefaultValue)
                {
                    return null;
                }
                values[i] = parameters[i].DefaultValue;
                continue;
            }
            // next moves past the word before ReadValue is called, so a Collision reads its
            // optional speed from the word after the name.
            next++;
            values[i] = ReadValue(type, arg, args, ref next);
            if (values[i] == null)
            {
                return null;
            }
        }
        // Every word must be used. For a method taking one int, the words "3 4" leave next at 1 of
        // 2, so the overload is rejected.
        return next == args.Length ? values : null;
    }

    static object ReadValue(Type type, string arg, string[] args, ref int next)
    {
        NumberStyles number = NumberStyles.Float;
        CultureInfo culture = CultureInfo.InvariantCulture;
        if (type == typeof(int))
        {
            return int.TryParse(arg, out int i) ? i : (object)null;
        }
        if (type == typeof(float))
        {
            return float.TryParse(arg, number, culture, out float f) ? f : (object)null;
        }
        if (type == typeof(bool))
        {
            return bool.TryParse(arg, out bool b) ? b : (object)null;
        }
        if (type == typeof(string))
        {
            return arg;
        }
        if (type == typeof(Vector3))
        {
            // A Vector3 is written as "x,y,z" with no spaces, so "1,2.5,0" gives (1, 2.5, 0). The
            // inputs "1,2" and "1,a,0" are rejected because a failed part becomes NaN.
            float[] xyz = arg.Split(',').Select(s => float.TryParse(s, number, culture, out float f) ? f : float.NaN).ToArray();
            return xyz.Length == 3 && !xyz.Any(float.IsNaN) ? new Vector3(xyz[0], xyz[1], xyz[2]) : (object)null;
        }
        // Every remaining type is read as an object name, and an unknown name rejects the
        // overload.
        GameObject other = Find(arg);
        if (other == null)
        {
            return null;
        }
        if (type == typeof(Collision))
        {
            // An optional speed may follow the name: how fast the other body hits.
            float speed = 0;
            if (next < args.Length && float.TryParse(args[next], number, culture, out speed))
            {
                next++;
            }
            // The velocity is the other object's forward direction times the speed, so it is zero
            // when no speed is given.
            return new Collision(other, other.transform.forward * speed);
        }
        if (type == typeof(GameObject))
        {
            return other;
        }
        if (type == typeof(Transform))
        {
            return other.transform;
        }
        // Any other type gets the named object's Collider, as trigger messages do. If the object
        // has none, the result is null and the overload is rejected.
        return other.GetComponent<Collider>();
    }

    /// <summary>
    /// Prints whether the object is active, its UI texts and its children's, and the public fields
    /// of its components.
    /// </summary>
    public static void Show(GameObject target)
    {
        // activeSelf is printed, so a child of an inactive parent can still show active=True.
        // Position is in world space; rotation and scale are local.
        Console.WriteLine(target.name + " active=" + target.activeSelf + " at " + target.transform.position + " turned " + target.transform.localRotation.eulerAngles + " scaled " + target.transform.localScale);
        foreach (Text text in target.GetComponentsInChildren<Text>())
        {
            Console.WriteLine("  text: " + text.text);
        }
        foreach (TextMeshPro text in target.GetComponentsInChildren<TextMeshPro>())
        {
            Console.WriteLine("  text: " + text.text);
        }
        foreach (Component component in target.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Console.WriteLine("  " + component.GetType().Name + ":");
            // Only public instance fields are listed, so private fields set through SetField do
            // not appear.
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Console.WriteLine("    " + field.Name + " = " + Format(field.GetValue(component)));
            }
            if (component is Behaviour behaviour)
            {
                Console.WriteLine("    enabled = " + behaviour.enabled);
            }
            if (component is Animator || component is AudioSource)
            {
                Console.WriteLine("    " + (component is AudioSource audio ? "isPlaying = " + audio.isPlaying : component.ToString()));
            }
        }
    }

    static string Format(object value)
    {
        // Unity objects print by name, or as "null" when they compare equal to null.
        if (value is UnityEngine.Object o)
        {
            return o == null ? "null" : o.name;
        }
        // Dictionaries are checked before IEnumerable, which would otherwise print them as a list.
        // Their values are formatted recursively.
        if (value is IDictionary dictionary)
        {
            return "{" + string.Join(", ", dictionary.Keys.Cast<object>().Select(k => k + ": " + Format(dictionary[k]))) + "}";
        }
        if (value is Item item)
        {
            return Format(item.items);
        }
        // A string is an IEnumerable of char, so it is excluded here and printed whole by
        // ToString.
        if (value is IEnumerable list && !(value is string))
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        }
        return value == null ? "null" : value.ToString();
    }
}
