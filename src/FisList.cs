/*
 * Rewrites the tab-separated CSV inside a zip archive in place, changing the sixth field from UBD
 * to BUD, and returns how many rows changed. A copy named Old_<timestamp>_<name> is first written
 * beside the file, so the unmodified archive survives. Rows are buffered in memory before the
 * entry is deleted and recreated under the same name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace FisListConverter
{
    static class FisList
    {
        internal static int Update(string fileName)
        {
            var n = Path.Combine(Path.GetDirectoryName(fileName), $"Old_{DateTime.Now:yyyy.MM.dd. HH-mm-ss}_{Path.GetFileName(fileName)}");
            File.Copy(fileName, n);
            int count = 0;
            using (var file = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite))
            using (ZipArchive archive = new ZipArchive(file, ZipArchiveMode.Update))
            {
                // Only the first entry whose name ends in .csv, in any letter case, is rewritten;
                // other entries are left unchanged.
                var entry = archive.Entries.FirstOrDefault(e => e.FullName.EndsWith(".csv", StringComparison.CurrentCultureIgnoreCase));
                List<string> l = new List<string>();
                using (var r = new StreamReader(entry.Open()))
                {
                    while (r.Peek() >= 0)
                    {
                        var d = r.ReadLine().Split('\t');
                        // The match is exact and case-sensitive, so "ubd" stays as it is.
                        if (d[5] == "UBD")
                        {
                            d[5] = "BUD";
                            count++;
                        }
                        l.Add(String.Join("\t", d));
                    }
                }
                entry.Delete();
                var newentry = archive.CreateEntry(entry.FullName);
                using (var w = new StreamWriter(newentry.Open()))
                {
                    foreach (var s in l)
                        w.WriteLine(s);
                }
            }
            return count;
        }
    }
}
