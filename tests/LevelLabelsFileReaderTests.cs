/*
 * Tests LevelLabelsFileReader by writing sample text to a temporary file and loading it, then
 * checking Query results and the exceptions thrown for bad rows or a missing file.
 */
using System;
using System.Globalization;
using System.IO;
using BRASATEC.Files.Readers.Conjoint.LevelLabels;
using Xunit;

public class LevelLabelsFileReaderTests
{
    private static LevelLabelsFileReader Read(string text, string culture)
    {
        // The file is deleted before any Query runs, so these tests depend on the constructor
        // reading every row up front.
        string fileName = Path.GetTempFileName();
        File.WriteAllText(fileName, text);
        try { return new LevelLabelsFileReader(fileName, new CultureInfo(culture)); }
        finally { File.Delete(fileName); }
    }

    [Fact]
    public void QueriesLabelsAndValues()
    {
        LevelLabelsFileReader reader = Read("Attribute,Level,Label,Value\n1,1,Red\n1,2,\"Blue, \"\"dark\"\"\",2.5\n", "en-US");

        // Queries are 0-based while the file numbers attributes and levels from 1, and the row
        // with no value column is expected to give 1.0.
        Assert.True(reader.Query(0, 0, out string label, out double value));
        Assert.Equal(("Red", 1.0), (label, value));
        Assert.True(reader.Query(0, 1, out label, out value));
        Assert.Equal(("Blue, \"dark\"", 2.5), (label, value));
        Assert.False(reader.Query(0, 2, out label, out value));
        Assert.False(reader.Query(1, 0, out label, out value));
    }

    [Fact]
    public void ReadsCultureSeparatorsAndStopsAtBlankLine()
    {
        // The pt-BR data uses ';' between fields and ',' as the decimal mark, and the row after
        // the blank line must not be found.
        LevelLabelsFileReader reader = Read("Atributo;Nível;Rótulo;Valor\n2;1;Alto;1,5\n\n2;2;Baixo;3\n", "pt-BR");

        Assert.True(reader.Query(1, 0, out string label, out double value));
        Assert.Equal(("Alto", 1.5), (label, value));
        Assert.False(reader.Query(1, 1, out label, out value));
    }

    [Theory]
    [InlineData("A,L,T\n1,1,Red\n1,2\n", "There are 2 columns on row 3")]
    [InlineData("A,L,T\n1,1,Red\n1,x,Blue\n", "There was an error reading row 3")]
    public void ReportsBadRowWithItsNumber(string text, string message)
    {
        // Row numbers count the header as row 1, so the third line is reported as row 3.
        Exception e = Assert.Throws<Exception>(() => Read(text, "en-US"));
        Assert.StartsWith(message, e.Message);
    }

    [Fact]
    public void ReportsFileThatCannotBeOpened()
    {
        IOException e = Assert.Throws<IOException>(() => new LevelLabelsFileReader(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), new CultureInfo("en-US")));
        Assert.Contains("could not be opened", e.Message);
    }
}
