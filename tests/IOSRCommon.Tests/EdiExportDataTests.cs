/*
 * EdiExportData returns its value, point and code arrays in the order they were set. ToLog writes
 * the kerg, each value on its own line, and every point and code entry.
 */
using System.Linq;
using IOSRCommon;
using Xunit;

public class EdiExportDataTests
{
    [Fact]
    public void Arrays_ReadBackInOrderAndGoToTheLog()
    {
        EdiExportData data = new EdiExportData { csKERG = "K-1/2024", csPath = "C:\\EXPORT", csFileName = "wynik.txt" };
        data.DataArr = new[] { new EdiValue { csValue = "pierwsza" }, new EdiValue { csValue = "druga" } };
        data.PointArr = new[]
        {
            new EdiPoint { csIdentifier = "P1", csStatus = "P", dfX = 1.5, dfY = 2.5, dfH = 3.5 },
            new EdiPoint { csIdentifier = "P2", csStatus = "D", dfX = -4, dfY = 5, dfH = 6 },
        };
        data.AddDataArr = new[] { new EdiData { csCode = "A", csValue = "1" }, new EdiData { csCode = "B", csValue = "2" } };

        Assert.Equal(new[] { "pierwsza", "druga" }, data.DataArr.Select(v => v.csValue));
        Assert.Equal(new[] { "P1", "P2" }, data.PointArr.Select(p => p.csIdentifier));
        Assert.Equal(new[] { "P", "D" }, data.PointArr.Select(p => p.csStatus));
        Assert.Equal(new[] { 1.5, -4 }, data.PointArr.Select(p => p.dfX));
        Assert.Equal(new[] { 3.5, 6 }, data.PointArr.Select(p => p.dfH));
        Assert.Equal(new[] { "A:1", "B:2" }, data.AddDataArr.Select(d => d.csCode + ":" + d.csValue));
        string csLog = data.ToLog();
        foreach (string csPart in new[] { "Kerg: K-1/2024", "pierwsza\ndruga\n", "Identifier: P1", "Identifier: P2", " Code: B csValue: 2" })
            Assert.Contains(csPart, csLog);

        // An empty point array reads back as null, so callers check PointArr for null rather than
        // for a length of 0.
        data.PointArr = new EdiPoint[0];
        Assert.Null(data.PointArr);
    }
}
