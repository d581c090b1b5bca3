using System.IO;
using System.Text;
using pelmefen.SmallReportRenderer;
using Xunit;

public class ReportLoadTests
{
    [Fact]
    public void TwoRowReportStacksTheSecondRowBelowTheFirst()
    {
        var control = new SmallReportRendererControl();
        control.LoadFromXml(new MemoryStream(Encoding.UTF8.GetBytes(
            "<report><datarecord Kind=\"TableLine\"><column width=\"120\" text=\"Name\"/></datarecord>" +
            "<datarecord Kind=\"TableLine\"><column width=\"120\" text=\"Value\"/></datarecord></report>")));
        Assert.Equal(2, control.Data.Count);
        DataItem first = control.Data[0];
        Assert.Equal(first.Location.Y + first.Size.Height + first.Space, control.Data[1].Location.Y);
    }
}
