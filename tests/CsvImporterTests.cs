/*
 * Feeds CSV bytes to CsvImporter.Parser and checks the typed rows. Columns are matched by header
 * name whatever their order, and unknown columns are ignored. The tests also cover quoted cells,
 * CRLF line ends, a BOM, vectors written with full-width commas, and empty or missing cells.
 */
using System.Text;
using UnityEngine;
using Xunit;

public class CsvImporterTests
{
    static byte[] Utf8WithBom(string text)
    {
        byte[] bom = Encoding.UTF8.GetPreamble();
        byte[] body = Encoding.UTF8.GetBytes(text);
        byte[] all = new byte[bom.Length + body.Length];
        bom.CopyTo(all, 0);
        body.CopyTo(all, bom.Length);
        return all;
    }

    static void AssertVector(float x, float y, float z, Vector3 v)
    {
        Assert.Equal(new[] { x, y, z }, new[] { v.x, v.y, v.z });
    }

    [Fact]
    public void ColumnsAreMappedByHeaderNameAndConvertedToTheFieldType()
    {
        // Columns out of field order, one the template does not know, a quoted cell with a comma
        // and a doubled quote, CRLF line ends and a BOM.
        string csv = "extra,sence,name,id,coordinate,msg\r\n" +
                     "x,1001,村长,1060001,\"300，400，5\",\"少侠,\"\"你好\"\"\"\r\n" +
                     "y,1002,守卫,1060003,1.5，2，0,前方\r\n";
        BaseNpcTemplate[] rows = CsvImporter.Parser<BaseNpcTemplate>(Utf8WithBom(csv));

        Assert.Equal(2, rows.Length);
        Assert.Equal(1060001, rows[0].m_nId);
        Assert.Equal(1001, rows[0].m_nScene);
        Assert.Equal("村长", rows[0].m_strName);
        AssertVector(300, 400, 5, rows[0].m_vCoordinate);
        // Inside a quoted cell, each doubled quote reads as one quote.
        Assert.Equal("少侠,\"你好\"", rows[0].m_strMsg);
        AssertVector(1.5f, 2, 0, rows[1].m_vCoordinate);
        Assert.Equal("前方", rows[1].m_strMsg);
    }

    [Fact]
    public void EmptyTextCellReadsAsEmptyOtherEmptyCellOrMissingColumnLeavesTheFieldDefault()
    {
        // Row 1 has an empty name, which reads as "". Row 2 has an empty level, which stays 0.
        string csv = "id,name,level\n1,,3\n2,精炼,\n";
        BaseArtificeTemplate[] rows = CsvImporter.Parser<BaseArtificeTemplate>(Encoding.UTF8.GetBytes(csv));

        Assert.Equal(2, rows.Length);
        Assert.Equal("", rows[0].m_strName);
        Assert.Equal(3, rows[0].m_nLevel);
        Assert.Equal("精炼", rows[1].m_strName);
        Assert.Equal(0, rows[1].m_nLevel);
        Assert.Equal(0, rows[0].m_nGrade);   // no "grade" column in the header
    }
}
