using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DORDERIX_LedSDKLib;
using SerialPortTerminal;
using Xunit;

// Two card stand-ins, the first on the serial line too, each printing a line for every frame it gets.
public class Cards : IDisposable
{
    public readonly Card First = new Card("127.0.0.1 " + Environment.GetEnvironmentVariable("SERIAL_CARD"));
    public readonly Card Second = new Card("127.0.0.2");

    public void Dispose()
    {
        First.Dispose();
        Second.Dispose();
    }
}

public class Card : IDisposable
{
    private readonly Process process;
    public readonly BlockingCollection<string> Lines = new BlockingCollection<string>();

    public Card(string args)
    {
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LedCard.exe");
        process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true });
        process.OutputDataReceived += (o, e) => { if (e.Data != null) Lines.Add(e.Data); };
        process.BeginOutputReadLine();
        Assert.True(Lines.TryTake(out string ready, 10000), "the card did not start");
    }

    // The next line the card prints, pumping the window's messages while waiting.
    public string Next()
    {
        Stopwatch watch = Stopwatch.StartNew();
        string line;
        while (!Lines.TryTake(out line, 10))
        {
            Application.DoEvents();
            Assert.True(watch.ElapsedMilliseconds < 10000, "the card got nothing");
        }
        return line;
    }

    public void Dispose()
    {
        process.Kill();
    }
}

public class WindowTests : IClassFixture<Cards>, IDisposable
{
    private readonly Cards cards;
    private readonly frmTerminal form = new frmTerminal();

    public WindowTests(Cards cards)
    {
        this.cards = cards;
        form.Show();
        foreach (Card card in new[] { cards.First, cards.Second })
        {
            while (card.Lines.TryTake(out string old)) { }
        }
    }

    public void Dispose()
    {
        form.Dispose();
    }

    private T Find<T>(string name) where T : Control
    {
        return (T)form.Controls.Find(name, true).Single();
    }

    private ListView Devices => Find<ListView>("listView_Devicelist");
    private string Status => Find<StatusStrip>("statusStrip1").Items["StatusLabel_TCPIP"].Text;

    private void Query(int port, string ip)
    {
        Find<ComboBox>("cB_DORDERIX_Port").SelectedIndex = port;
        Find<TextBox>("txtIP").Text = ip;
        Find<Button>("btnQuery").PerformClick();
    }

    private static byte[] DataOf(string line)
    {
        string hex = line.Substring(line.IndexOf(" data ") + 6);
        return hex.Split(' ').Select(b => Convert.ToByte(b, 16)).ToArray();
    }

    [Fact]
    public void QueryOverTcpListsTheCard()
    {
        Query(1, "127.0.0.1");

        Assert.Equal("TCP frame cmd DORDERIX_CMD_CHECK_DEVICE index 0 length 0 size 0 data ", cards.First.Next());
        ListViewItem row = Devices.Items.Cast<ListViewItem>().Single();
        Assert.Equal(new[] { "0", "127.0.0.1", "02.00.7F.00.00.01", "127.0.0.1", "255.255.255.0", "LEDCARD-1.0" },
            row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text.TrimEnd('\0')));
        Assert.True(row.Checked);
        Assert.Equal(4, Find<ListBox>("listBox_ScanType").SelectedIndex);
        Assert.Equal("查询控制卡参数成功", Status);
    }

    [Fact]
    public void SecondCardAddsAnUncheckedRowAndAQueryAgainAddsNone()
    {
        Query(1, "127.0.0.1");
        Query(1, "127.0.0.2");
        Query(1, "127.0.0.1");

        Assert.Equal(2, Devices.Items.Count);
        Assert.Equal("02.00.7F.00.00.02", Devices.Items[1].SubItems[2].Text);
        Assert.False(Devices.Items[1].Checked);
    }

    [Theory]
    [InlineData(0, "COM")]
    [InlineData(2, "UDP")]
    public void QueryOverSerialAndUdpListsTheCard(int port, string via)
    {
        Find<ComboBox>("cmbPortName").Text = Environment.GetEnvironmentVariable("SERIAL_TERMINAL");
        Query(port, "127.0.0.1");

        Assert.StartsWith(via + " frame cmd DORDERIX_CMD_CHECK_DEVICE", cards.First.Next());
        Assert.Equal("127.0.0.1", Devices.Items.Cast<ListViewItem>().Single().SubItems[1].Text);
    }

    [Fact]
    public void QueryWithNoCardEndsOnTheTimeout()
    {
        Query(1, "127.0.0.9");

        Assert.Contains("应答超时", Find<RichTextBox>("rtfTerminal").Text);
        Assert.Empty(Devices.Items);
    }
}
