// Stand-in for the maker's cloud SDK (GBNHZ GBNCloud): the cloud can't be reached, books come from Resources/GBNCloud/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace GBNHZ.GBNCloud
{
    public static class GBNCloud
    {
        private static readonly JsonSerializerOptions Fields = new JsonSerializerOptions { IncludeFields = true };
        private static readonly List<Action<string, bool>> waiting = new List<Action<string, bool>>();

        /// <summary>The listener is told of each local book, with success false, on a later frame.</summary>
        public static void AddOnLoadListener(Action<string, bool> listener)
        {
            waiting.Add(listener);
            LoadReporter.Wake();
        }

        public static void RemoveOnLoadListener(Action<string, bool> listener)
        {
            waiting.Remove(listener);
        }

        internal static void Report()
        {
            if (waiting.Count == 0)
            {
                return;
            }
            Action<string, bool>[] told = waiting.ToArray();
            waiting.Clear();
            string[] books = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "GBNCloud"));
            foreach (Action<string, bool> listener in told)
            {
                foreach (string book in books)
                {
                    listener(Path.GetFileNameWithoutExtension(book), false);
                }
            }
        }

        /// <summary>The sheet's rows, public fields filled by column name; null when the book has no such sheet.</summary>
        public static T[] ReadSheet<T>(string bookId, string sheetName)
        {
            TextAsset asset = Resources.Load<TextAsset>("GBNCloud/" + bookId);
            if (asset == null)
            {
                return null;
            }
            using (JsonDocument book = JsonDocument.Parse(asset.text))
            {
                JsonElement sheet;
                if (!book.RootElement.TryGetProperty(sheetName, out sheet))
                {
                    return null;
                }
                return sheet.Deserialize<T[]>(Fields);
            }
        }
    }
}
