/*
 * Loads a CSV of conjoint level labels into memory once, in the constructor, and then answers
 * lookups by attribute and level. Each row holds a one-based attribute number, a one-based level
 * number, a label and an optional numeric value. The indices are stored zero-based in two nested
 * dictionaries that are filled side by side. Query reads both dictionaries and reports whether the
 * pair exists.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Files.Readers.Csv;
using System.Globalization;

namespace BRASATEC.Files.Readers.Conjoint.LevelLabels
{
    public class LevelLabelsFileReader
    {
        /// <summary>
        /// Outer key is the zero-based attribute and inner key is the zero-based level. Every row
        /// writes both this and _values, so the two always hold the same keys.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, string>> _labels = new Dictionary<int, Dictionary<int, string>>();
        private readonly Dictionary<int, Dictionary<int, double>> _values = new Dictionary<int, Dictionary<int, double>>();

        public LevelLabelsFileReader(string fileName, CultureInfo cultureInfo)
        {
            try
            {
                using (CsvFileReader reader = new CsvFileReader(fileName, true, cultureInfo))
                {
                    string[] row;

                    while ((row = reader.ReadRecord()) != null)
                    {
                        // An empty row stops reading, so any rows after it are ignored.
                        if ((row != null) && (row.Length >= 1))
                        {
                            if (row.Length != 3 && row.Length != 4) throw new Exception(String.Format("There are {0} columns on row {1}, however there should be 3 (for level labels) or 4 (for level labels and values).  Something may be wrong with the file.", row.Length, reader.Line));

                            try
                            {
                                // Converts from the file's one-based numbering, so a row starting
                                // "2,3" is stored at attribute 1, level 2. A repeated pair
                                // overwrites the earlier row.
                                int attribute = Convert.ToInt32(row[0]) - 1;
                                int level = Convert.ToInt32(row[1]) - 1;

                                if (!_labels.ContainsKey(attribute)) 
                                {
                                    _labels[attribute] = new Dictionary<int, string>();
                                    _values[attribute] = new Dictionary<int, double>();
                                }

                                string label = row[2];
                                // Strips one pair of enclosing quotes and then collapses doubled
                                // quotes, so "say ""hi""" becomes say "hi".
                                if (label.StartsWith("\"") && label.EndsWith("\""))
                                {
                                    label = label.Remove(0, 1);
                                    label = label.Remove(label.Length - 1, 1);
                                }
                                label = label.Replace("\"\"", "\"");

                                _labels[attribute][level] = label;
                                
                                if (row.Length == 4)
                                {
                                    _values[attribute][level] = Convert.ToDouble(row[3], cultureInfo);
                                }
                                else
                                {
                                    // Without a value column, the value is the one-based level
                                    // number, so level index 2 gets 3.0.
                                    _values[attribute][level] = level + 1;
                                }
                            }
                            catch
                            {
                                // Any parse or conversion error on the row is replaced by this
                                // message, which gives the row number.
                                throw new Exception(String.Format("There was an error reading row {0}.  Please make sure the file is formatted correctly.", reader.Line));
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            catch (System.IO.IOException e)
            {
                string message = "The file '" + fileName + "' could not be opened.  It may be open in another application.";
                // Only I/O errors are wrapped here, with the file name added and the original kept
                // as the inner exception. Format errors pass through unchanged.
                throw new System.IO.IOException(message, e);
            }
        }

        /// <summary>
        /// Expects zero-based indices. On a miss it returns false with a null label and a value of
        /// 0.
        /// </summary>
        public bool Query(int att, int lev, out string levelLabel, out double levelValue)
        {
            levelLabel = null;
            levelValue = 0;

            if (!_labels.ContainsKey(att)) return false;
            if (!_labels[att].ContainsKey(lev)) return false;

            levelLabel = _labels[att][lev];
            levelValue = _values[att][lev];

            return true;
        }
    }
}
