// Stand-in for the cloud sheets service. No cloud is reachable here: a sheet is read from the file
// cloud/<book>/<sheet>.json under the working folder, a JSON array of objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>Sits on the SDK object; at each of its Updates it tells the listeners added since each book under cloud/.</summary>
public class LANRIDORCloud : MonoBehaviour
{
    static readonly List<Action<string, bool>> waiting = new List<Action<string, bool>>();

    public static void AddOnLoadListener(Action<string, bool> listener)
    {
        waiting.Add(listener);
    }

    public static void RemoveOnLoadListener(Action<string, bool> listener)
    {
        waiting.Remove(listener);
    }

    /// <summary>The rows of the sheet, public fields by name; null when the file is missing.</summary>
    public static T[] ReadSheet<T>(string book, string sheet)
    {
        string path = Path.Combine("cloud", book, sheet + ".json");
        if (!File.Exists(path))
            return null;
        return JsonSerializer.Deserialize<T[]>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
    }

    void Update()
    {
        var told = waiting.ToArray();
        waiting.Clear();
        string[] books = Directory.Exists("cloud") ? Directory.GetDirectories("cloud") : new string[0];
        Array.Sort(books);
        foreach (var listener in told)
            foreach (string book in books)
                listener(Path.GetFileName(book), false);
    }
}
