/*
 * Tests the zip rewrite and the localized string table. The first test builds a throwaway archive
 * in a temp directory and runs Update once. It then checks the returned count, the rewritten CSV,
 * the untouched non-CSV entry and the single backup copy.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using FisListConverter.Localization;
using Xunit;

namespace FisListConverter
{
    public class FisListTests
    {
        /// <summary>
        /// Only rows 0 and 3 should change, giving a count of 2. Row 1 differs only in letter case,
        /// and row 2 has UBD in the first field and BUD in the sixth.
        /// </summary>
        static readonly string[] Lines =
        {
            "1\t2\t3\t4\t5\tUBD\t7",
            "1\t2\t3\t4\t5\tubd\t7",
            "UBD\t2\t3\t4\t5\tBUD",
            "1\t2\t3\t4\t5\tUBD",
        };

        /// <summary>
        /// Splitting on both CRLF and LF with empty entries removed drops the trailing newline's
        /// empty element, whichever line ending the writer used.
        /// </summary>
        static string[] ReadCsv(string zip)
        {
            using (var a = ZipFile.OpenRead(zip))
            using (var r = new StreamReader(a.GetEntry("list.CSV").Open()))
                return r.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void UpdateTurnsUbdInSixthFieldIntoBudAndKeepsOldCopy()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            try
            {
                var zip = Path.Combine(dir, "list.zip");
                using (var a = ZipFile.Open(zip, ZipArchiveMode.Create))
                {
                    // This entry also holds UBD but is not a .csv, so it must come back unchanged;
                    // the CSV's uppercase extension exercises the case-insensitive name match.
                    using (var w = new StreamWriter(a.CreateEntry("info.txt").Open()))
                        w.Write("UBD");
                    using (var w = new StreamWriter(a.CreateEntry("list.CSV").Open()))
                        w.Write(string.Join("\r\n", Lines) + "\r\n");
                }

                Assert.Equal(2, FisList.Update(zip));

                Assert.Equal(new[]
                {
                    "1\t2\t3\t4\t5\tBUD\t7",
                    Lines[1],
                    Lines[2],
                    "1\t2\t3\t4\t5\tBUD",
                }, ReadCsv(zip));
                using (var a = ZipFile.OpenRead(zip))
                using (var r = new StreamReader(a.GetEntry("info.txt").Open()))
                    Assert.Equal("UBD", r.ReadToEnd());
                // Single fails unless exactly one backup file with the Old_ prefix exists.
                var old = Directory.GetFiles(dir, "Old_*_list.zip").Single();
                Assert.Equal(Lines, ReadCsv(old));
            }
            finally
            {
                // The recursive delete removes both the archive and its backup even when an
                // assertion fails.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void StringTableHoldsWindowAndResultTexts()
        {
            foreach (var s in new[] { Strings.WindowTitle, Strings.InfoText, Strings.FooterText, Strings.ResultTitle })
                Assert.False(string.IsNullOrWhiteSpace(s));
            // Formatting with 42 must place 42 in the text, so the message needs a slot for the
            // count.
            Assert.Contains("42", string.Format(Strings.ResultMessage, 42));
        }
    }
}
