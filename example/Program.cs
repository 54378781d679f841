// The host's part: lists the scenes, opens the menu, then takes a command a line from standard
// input, like a player's taps:
//   <object> <method> [args...]   call a public method of a script on that object, as a button does
//   set <object> <field> <value>  set a field of a script on that object
//   wait <seconds>                run frames
//   load <scene name or index>    open a scene
//   look                          print each active Text and Button
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
            {
                Console.WriteLine("Cannot read the arguments of \"" + line.Trim() + "\": " + e.Message);
            }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait" when words.Length == 2:
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "load" when words.Length == 2:
                if (int.TryParse(words[1], out int index))
                    SceneManager.LoadScene(index);
                else
                    SceneManager.LoadScene(words[1]);
                Engine.Frame();
                return;
            case "look":
                Look();
                return;
            case "set" when words.Length == 4:
                SetField(words[1], words[2], words[3]);
                return;
        }
        if (words.Length < 2)
        {
            Console.WriteLine("No such command: " + words[0]);
            return;
        }
        GameObject target = GameObject.Find(words[0]);
        if (target == null)
        {
            Console.WriteLine("No such object: " + words[0]);
            return;
        }
        string[] args = words.Skip(2).ToArray();
        var calls = target.GetComponents<MonoBehaviour>()
            .SelectMany(m => m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(f => f.Name == words[1] && f.GetParameters().Count(p => !p.IsOptional) <= args.Length && f.GetParameters().Length >= args.Length)
                .Select(f => (script: m, method: f)))
            .OrderBy(c => c.method.GetParameters().Count(p => p.ParameterType == typeof(string)))
            .ToList();
        if (calls.Count == 0)
        {
            Console.WriteLine("No such method: " + words[0] + " " + words[1] + " with " + args.Length + " arguments");
            return;
        }
        foreach (var call in calls)
        {
            ParameterInfo[] parameters = call.method.GetParameters();
            object[] values;
            try
            {
                values = parameters.Select((p, i) => i < args.Length ? Value(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            }
            catch (Exception) when (call.method != calls.Last().method)
            {
                continue;
            }
            try
            {
                object result = call.method.Invoke(call.script, values);
                if (call.method.ReturnType != typeof(void))
                    Console.WriteLine(result);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            Engine.Frame();
            return;
        }
    }

    static void SetField(string objectName, string fieldName, string value)
    {
        GameObject target = GameObject.Find(objectName);
        if (target == null)
        {
            Console.WriteLine("No such object: " + objectName);
            return;
        }
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            FieldInfo field = Scenes.FieldOf(script, fieldName);
            if (field == null)
                continue;
            field.SetValue(script, Value(value, field.FieldType));
            Engine.Frame();
            return;
        }
        Console.WriteLine("No such field: " + objectName + " " + fieldName);
    }

    /// <summary>A typed word: int, float, bool, enum name, x,y,z, or an object's name for a GameObject, Transform or script.</summary>
    static object Value(string word, Type type)
    {
        if (type == typeof(string))
            return word;
        if (type == typeof(int))
            return int.Parse(word, CultureInfo.InvariantCulture);
        if (type == typeof(float))
            return float.Parse(word, CultureInfo.InvariantCulture);
        if (type == typeof(bool))
            return bool.Parse(word);
        if (type.IsEnum)
            return Enum.Parse(type, word);
        if (type == typeof(Vector3))
        {
            float[] xyz = word.Split(',').Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        GameObject named = GameObject.Find(word) ?? throw new ArgumentException("no object named " + word);
        if (type == typeof(GameObject))
            return named;
        return named.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType) ??
               throw new ArgumentException(word + " has no " + type.Name);
    }

    static void Look()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            Console.WriteLine("  " + text.name + ": " + text.text.TrimEnd('\n').Replace("\n", " | "));
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
            Console.WriteLine("  [" + button.name + "]" + (button.interactable ? "" : " (locked)"));
    }
}
