/*
 * Reads file contents for two uses. GetDataFileInfo scans a CSV or TSV file one character at a
 * time to count header columns and data rows. GetTutorialItemsFromTutorialID loads the tutorial
 * list JSON next to the executable and returns the entry with the matching ID. In the scanner,
 * three flags (inside quotes, still on the header, current line has data) together decide what
 * each newline and separator means.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Items;

namespace SodaGui.Utility
{
    /// <summary>
    /// ファイルの内容を読むメソッド(学習データファイルの情報、チュートリアル一覧)
    /// </summary>
    public static partial class FileUtility
    {
        /// <summary>
        /// CSV/TSVファイルのサイズ・列数・行数(ヘッダー行を除く)を取得します。
        /// </summary>
        public static void GetDataFileInfo(Training tm, string path, out long fileSize, out int columnCount, out int rowCount)
        {
            fileSize = GetFileSize(path);
            columnCount = 0;
            rowCount = 0;
            // A missing or empty file reports zero size, columns and rows without being opened.
            if (fileSize == 0)
            {
                return;
            }

            // Only a ".tsv" extension, in any letter case, selects tab; every other extension is
            // scanned as comma-separated.
            char separator = string.Equals(Path.GetExtension(path), ".tsv", StringComparison.OrdinalIgnoreCase) ? '\t' : ',';
            bool inQuote = false;
            bool isHeader = true;
            bool lineHasData = false;
            // Starts at 1 because n separators on the header line mean n + 1 columns.
            int headerColumns = 1;
            // The true argument lets StreamReader pick the encoding from a byte order mark.
            using (var reader = new StreamReader(path, true))
            {
                int c;
                while ((c = reader.Read()) != -1)
                {
                    char ch = (char)c;
                    if (ch == '"')
                    {
                        // A doubled quote inside a quoted field toggles twice and leaves the state
                        // unchanged. Newlines and separators inside quotes count as data, and an
                        // unmatched quote makes the rest of the file one line.
                        inQuote = !inQuote;
                    }
                    else if (!inQuote && (ch == '\n' || ch == '\r'))
                    {
                        // CRLF is consumed as a single line end; a lone CR or a lone LF also ends
                        // a line.
                        if (ch == '\r' && reader.Peek() == '\n')
                        {
                            reader.Read();
                        }
                        // Blank lines count as neither header nor row, so leading blank lines are
                        // skipped before the header.
                        if (lineHasData)
                        {
                            if (isHeader)
                            {
                                columnCount = headerColumns;
                                isHeader = false;
                            }
                            else
                            {
                                rowCount++;
                            }
                        }
                        lineHasData = false;
                        continue;
                    }
                    else if (!inQuote && ch == separator && isHeader)
                    {
                        headerColumns++;
                    }
                    lineHasData = true;
                }
            }
            // Counts a last line that has no trailing newline. For example, "a,b\n1,2\n\n3,4"
            // gives 2 columns and 2 rows, with the blank line skipped.
            if (lineHasData)
            {
                if (isHeader)
                {
                    columnCount = headerColumns;
                }
                else
                {
                    rowCount++;
                }
            }
        }

        /// <summary>
        /// アプリケーションと同じフォルダのチュートリアル一覧ファイル(Resources.IDS_FileName_Json)から、指定IDのチュートリアルを取得します。
        /// </summary>
        /// <returns>チュートリアル。なければnull</returns>
        public static TutorialItem GetTutorialItemsFromTutorialID(string tutorialID)
        {
            Dictionary<string, List<Dictionary<string, string>>> tutorialJson;
            using (var reader = new StreamReader(Path.Combine(GetApplicationDirectory(), Resources.IDS_FileName_Json)))
            {
                // A missing file or malformed JSON throws here; nothing in this method catches it.
                tutorialJson = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(reader.ReadToEnd());
            }

            // The Dictionary indexers throw KeyNotFoundException if the list key, or any field
            // read below, is absent from the JSON.
            var table = tutorialJson[Resources.IDS_Tutorial_Key_Tutorial];
            for (int i = 0; i < table.Count; i++)
            {
                var value = table[i];
                if (value[Resources.IDS_Tutorial_ID] == tutorialID)
                {
                    var item = new TutorialItem();
                    item.ID = value[Resources.IDS_Tutorial_ID];
                    // Index is the entry's position in the list, and the first entry with a
                    // matching ID is returned.
                    item.Index = i;
                    item.Genre = value[Resources.IDS_Tutorial_Genre];
                    item.Title = value[Resources.IDS_Tutorial_Title];
                    item.Path = value[Resources.IDS_Tutorial_Path];
                    item.Subdir = value[Resources.IDS_Tutorial_Subdir];
                    return item;
                }
            }
            return null;
        }
    }
}
