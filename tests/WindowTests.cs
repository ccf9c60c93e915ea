/*
 * Drives the terminal form end to end against two card processes run under mono. Tests click its
 * buttons, then read what the cards print for each frame, the device list and the status bar. The
 * Cards fixture is shared by the class while each test gets a new shown form, and waiting on a
 * card pumps the form's messages so its handlers run. The private packet sender is reached through
 * reflection for multi-packet sends.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using DORDERIX_LedSDKLib;
using SerialPortTerminal;
using Xunit;

// Two card stand-ins, the first on the serial line too, each printing a line for every frame it gets.
public class Cards : IDisposable
{
    /// <summary>
    /// The first card also gets the serial device named by SERIAL_CARD, which the COM case relies
    /// on.
    /// </summary>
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
        // The quoted path stays one argument even with spaces; redirected output feeds the handler
        // below.
        process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true });
        // Null Data marks the end of the stream and is not queued.
        process.OutputDataReceived += (o, e) => { if (e.Data != null) Lines.Add(e.Data); };
        process.BeginOutputReadLine();
        // The first printed line is the ready signal and is discarded, so tests only see frame
        // lines.
        Assert.True(Lines.TryTake(out string ready, 10000), "the card did not start");
    }

    // The next line the card prints, pumping the window's messages while waiting.
    public string Next()
    {
        Stopwatch watch = Stopwatch.StartNew();
        string line;
        // Polls in 10 ms slices with DoEvents between, because the form's sends and updates need
        // the message loop while this thread waits; fails after 10 s.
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
        // xUnit builds a new instance per test but keeps the fixture, so lines left by earlier
        // tests are drained first.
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
        // Single fails the test unless exactly one control, nested ones included, has the name.
        return (T)form.Controls.Find(name, true).Single();
    }

    private ListView Devices => Find<ListView>("listView_Devicelist");
    private string Status => Find<StatusStrip>("statusStrip1").Items["StatusLabel_TCPIP"].Text;

    private void Query(int port, string ip)
    {
        // Index 0 is serial, 1 TCP, 2 UDP in these tests.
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
        // Sub-item texts are trimmed of trailing NULs; the row must be checked and the scan type
        // list moved to index 4.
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
        // The COM case expects the first card, started with SERIAL_CARD, to get the frame sent on
        // this port.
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

    [Fact]
    public void SendCommandFramesTheDataAndShowsTheResult()
    {
        Query(1, "127.0.0.1");
        // Consumes the query's CHECK_DEVICE line so Next returns the command frame.
        cards.First.Next();
        Find<ComboBox>("cmbCommand").SelectedItem = DORDERIXCommand.DORDERIX_CMD_TIME;
        Find<TextBox>("txtSendData").Text = "01 02 03";
        Find<Button>("btnSendCmd").PerformClick();

        // One packet: length and size both equal the 3 data bytes and index stays 0.
        Assert.Equal("TCP frame cmd DORDERIX_CMD_TIME index 0 length 3 size 3 data 01 02 03", cards.First.Next());
        Assert.Equal("校时成功", Status);
    }

    [Theory]
    [InlineData("btnSend")]
    [InlineData("btnSendDirect")]
    public void SendRawBytesGoesUnframed(string button)
    {
        Query(1, "127.0.0.1");
        cards.First.Next();
        // Spaces are ignored, so "0A0B 0C" gives three bytes, sent with no frame.
        Find<TextBox>("txtSendData").Text = "0A0B 0C";
        Find<Button>(button).PerformClick();

        Assert.Equal("TCP raw 0A 0B 0C", cards.First.Next());
    }

    [Theory]
    [InlineData(false, "DORDERIX_CMD_GEN_MESSAGE", "常规显示数据成功")]
    [InlineData(true, "DORDERIX_CMD_INT_MESSAGE", "即时信息成功")]
    public void SendProgramJoinsTheTextAndVoiceAreas(bool instant, string cmd, string status)
    {
        Query(1, "127.0.0.1");
        cards.First.Next();
        Find<TextBox>("txtMessage").Text = "你好";
        Find<ComboBox>("cmbColor").SelectedIndex = 2;
        Find<TextBox>("txtVoice").Text = "欢迎";
        Find<CheckBox>("chkInstant").Checked = instant;
        Find<Button>("btnSendProgram").PerformClick();

        string line = cards.First.Next();
        // Two areas, numbered 1 and 2, each 30 bytes from offsets 25 and 55, ending at 85; bytes
        // between checked runs are not asserted.
        Assert.StartsWith("TCP frame cmd " + cmd + " index 0 length 85 size 85", line);
        byte[] program = DataOf(line);
        Assert.Equal(new byte[] { 1, 1, 84, 0, 0, 0, 2 }, program.Take(7));
        // the text area: the whole 128 x 32 screen, yellow, then its GB2312 text
        Assert.Equal(new byte[] { 1, 30, 0, 0, 0, (byte)AREA_TYPE.AREA_TXT, 0, 0, 0, 0, 128, 0, 32, 0, (byte)COLOR.YELLOW }, program.Skip(25).Take(15));
        // A four-byte length of 4, then the two characters' bytes, ending at offset 54.
        Assert.Equal(new byte[] { 4, 0, 0, 0, 0xC4, 0xE3, 0xBA, 0xC3 }, program.Skip(47).Take(8));
        // the voice area, played once
        Assert.Equal(new byte[] { 2, 30, 0, 0, 0, (byte)AREA_TYPE.AREA_VOICE }, program.Skip(55).Take(6));
        // Play count 1, length 4, then the voice text's bytes to the end.
        Assert.Equal(new byte[] { 1, 4, 0, 0, 0, 0xBB, 0xB6, 0xD3, 0xAD }, program.Skip(76));
        Assert.Equal(status, Status);
    }

    [Fact]
    public void SendFileGoesInPacketsOfTheMaximumSize()
    {
        Query(1, "127.0.0.1");
        cards.First.Next();
        // The byte pattern makes shifted or reordered packets fail; 2500 = 1024 + 1024 + 452.
        byte[] file = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();
        Assert.True(SendFile(IPAddress.Loopback, file));

        foreach (int index in new[] { 0, 1, 2 })
        {
            int size = index < 2 ? 1024 : 452;
            string line = cards.First.Next();
            // Each packet carries the total 2500 as length, its own byte count as size and its
            // number as index.
            Assert.StartsWith("TCP frame cmd DORDERIX_CMD_FIRMWARE_UPDATE index " + index + " length 2500 size " + size + " data", line);
            Assert.Equal(file.Skip(index * 1024).Take(size), DataOf(line));
        }
    }

    [Fact]
    public void SendFileStopsAtAPacketThatIsNotAcknowledged()
    {
        // Accepts connections but never answers, so the first packet gets no reply.
        TcpListener silentCard = new TcpListener(IPAddress.Parse("127.0.0.3"), 10000);
        silentCard.Start();
        try
        {
            Assert.False(SendFile(IPAddress.Parse("127.0.0.3"), new byte[2500]));
            // One frame's bytes wait unread, header plus 1024 data bytes plus the check byte, so
            // sending stopped after the first packet.
            Assert.Equal(DORDERIX_FrameData.HeadLength + 1024 + 1, silentCard.AcceptSocket().Available);
        }
        finally
        {
            silentCard.Stop();
        }
    }

    private bool SendFile(IPAddress ip, byte[] file)
    {
        // Reflection does not convert argument types, so the zero is passed as a byte.
        return (bool)typeof(frmTerminal).GetMethod("DORDERIX_PacketSend", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] {
            DORDERIX_PORT.port_net_tcpip, ip, 10000, ShowAction.SHOW_LOG, 2000, DORDERIXCommand.DORDERIX_CMD_FIRMWARE_UPDATE, (byte)0, file });
    }
}
