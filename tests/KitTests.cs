/*
 * Each test gets its own kit description file, opens the window, and runs its message loop until
 * the labels show the expected text, checking along the way the bytes the simulated kit writes to
 * the console. The constructor points KIT_STUB at the file and captures the console. Plug and
 * Change write the file whole under a ".new" name and then move or rename it over the old one.
 * Dispose deletes the file so the window sees the kit go, then closes the window and puts the
 * console back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MivoVel.Tests
{
    /// <summary>
    /// Each test runs the tool's window against the simulated kit, whose file KIT_STUB names.
    /// The tests of one class run one after another.
    /// </summary>
    public class KitTests : IDisposable
    {
        private const string NoKit = "No SELNEZO Conversion kit found";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh file name under the
        /// temp folder, and no file exists until Plug writes one.
        /// </summary>
        private readonly string kitFile = Path.Combine(Path.GetTempPath(), "kit-" + Guid.NewGuid() + ".txt");
        private readonly StringWriter output = new StringWriter();
        /// <summary>
        /// Kept so that Dispose can restore the real console after the test has redirected it.
        /// </summary>
        private readonly TextWriter console = Console.Out;
        private Main form;

        static KitTests()
        {
            // The tool reads its firmware from BaseDirectory + @"Firmware\", and an application's base
            // directory ends with a separator. Mono's test runner domain leaves it out: add it.
            var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy",
                BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
            if (!setup.ApplicationBase.EndsWith("/"))
                setup.ApplicationBase += "/";
        }

        public KitTests()
        {
            // The stub reads this variable on every access, so from here on every
            // SimulatedKit.Read in the process sees this test's file.
            Environment.SetEnvironmentVariable("KIT_STUB", kitFile);
            // Synchronized because the kit stub and the bootloader stub can both write to the
            // console, and those writes may come from more than one thread.
            Console.SetOut(TextWriter.Synchronized(output));
        }

        public void Dispose()
        {
            // Unplugging the kit lets the window let go of it before it closes.
            File.Delete(kitFile);
            // The condition is never true, so this pumps for the full 500 ms: long enough for the
            // stub's monitor thread, which polls every 100 ms, to notice that the kit is gone.
            Pump(() => false, 500);
            // form stays null when a test never called Start.
            form?.Dispose();
            Console.SetOut(console);
        }

        private void Plug(string pid, string version, int wheel, string more = "")
        {
            // For example, Plug("2011", "0450", 10) writes vid=1DD2, pid=2011, version=0450 and
            // wheel=10. Every kit also gets firmware=12 and port=COM5, and more adds extra lines
            // such as mode=bootloader.
            var vid = pid == "2011" ? "1DD2" : "0EB7";
            var text = $"vid={vid}\npid={pid}\nversion={version}\nwheel={wheel}\nfirmware=12\nport=COM5\n{more}\n";
            File.WriteAllText(kitFile + ".new", text);
            // File.Replace needs the target to exist, so the first plug, or a plug after a delete,
            // moves the new file into place instead.
            if (File.Exists(kitFile))
                File.Replace(kitFile + ".new", kitFile, null);
            else
                File.Move(kitFile + ".new", kitFile);
        }

        private void Change(string key, string value)
        {
            // The old line for the key must be dropped, because SimulatedKit.Read builds a
            // dictionary and would throw on a duplicate key. The kit file must already exist,
            // since ReadAllLines throws otherwise.
            var lines = File.ReadAllLines(kitFile).Where(l => !l.StartsWith(key + "=")).Concat(new[] { key + "=" + value });
            File.WriteAllLines(kitFile + ".new", lines);
            File.Replace(kitFile + ".new", kitFile, null);
        }

        private void Start()
        {
            form = new Main();
            form.Show();
        }

        /// <summary>
        /// Searches nested controls too. Single throws if the name matches no control or several,
        /// and the cast throws if the control has another type.
        /// </summary>
        private T Get<T>(string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        private string Text(string name) => Get<Control>(name).Text;

        /// <summary>
        /// Runs Application.DoEvents every 20 ms so the window handles what the stub's threads
        /// raise. It checks done once more at the end, so a condition that becomes true right at
        /// the deadline still passes.
        /// </summary>
        private static bool Pump(Func<bool> done, int milliseconds = 5000)
        {
            var until = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        private void WaitFor(string name, string text)
        {
            // The failure message reads the text again after pumping, so it shows what the label
            // held at the timeout.
            Assert.True(Pump(() => Text(name) == text), name + " shows '" + Text(name) + "', not '" + text + "'");
        }

        [Fact]
        public void StartsWithoutKit()
        {
            Start();
            // With no kit file, SimulatedKit.Read returns null (a missing file throws an
            // IOException), so no HID device is enumerated.
            WaitFor("lblSMKitVersion", NoKit);
            Assert.Equal("SELNEZO Conversion kit Tool", form.Text);
            Assert.StartsWith("Software > ", Text("softVersion"));
            Assert.True(Text("softVersion").Length > "Software > ".Length);
            var firmware = Get<ComboBox>("FirmwareFiles");
            Assert.Equal(10, firmware.Items.Count);
            Assert.Equal(0, firmware.SelectedIndex);
            Assert.Equal("Version 5.28 (Fanatec Driver)", firmware.Text);
            Assert.False(Get<Control>("btnReset").Visible);
        }

        [Theory]
        [InlineData("0528", "SELNEZO Conversion Kit with Firmware V5.28", "", true)]
        [InlineData("0525", "SELNEZO Conversion Kit with Firmware V5.25", "NEW FIRMWARE AVAILABLE", true)]
        [InlineData("0320", "Older conversion kit or Leo Bodnar version", "", false)]
        public void FindsKitAndTellsItsFirmware(string version, string kit, string notice, bool connected)
        {
            // Versions in the kit file are hex: "0528" parses as 0x0528, and the kit reports 0x05
            // and 0x28 as its release bytes, which the window shows as V5.28.
            Plug("0E03", version, 0);
            Start();
            WaitFor("lblSMKitVersion", kit);
            WaitFor("lblFirmwareUpdate", notice);
            foreach (var button in new[] { "btnRefresh", "btnReset", "btnFirmwareShow" })
                Assert.Equal(connected, Get<Control>(button).Visible);
            if (connected)
                Assert.True(Pump(() => Text("txtMainInfo").Contains("Uses Fanatec drivers and Fanalab.")));
        }

        [Theory]
        [InlineData("0E03", "0528", 10, "Formula V2", "Wheel firmware version: 12", false)]
        [InlineData("0005", "0528", 7, "CSL P1 Wheel", "Wheel firmware version: 0", false)]
        [InlineData("2011", "0450", 10, "Formula V2", "Wheel firmware version: 12", true)]
        [InlineData("0E03", "0400", 10, "Wheel unavailable...", "Kit firmware lower than V4.10", false)]
        public void IdentifiesWheel(string pid, string version, int wheel, string name, string firmware, bool tests)
        {
            // Only the PID 2011 row expects the display test and button test controls to be
            // visible.
            Plug(pid, version, wheel);
            Start();
            WaitFor("lblFanatecWheel", name);
            WaitFor("lblWheelFirmware", firmware);
            Assert.Equal(tests, Get<Control>("btnTestDisplay").Visible);
            Assert.Equal(tests, Get<Control>("cbButtonTest").Visible);
        }

        [Fact]
        public void FollowsWheelAndKitComingAndGoing()
        {
            Plug("0E03", "0528", 10);
            Start();
            WaitFor("lblFanatecWheel", "Formula V2");
            // The wheel byte now differs from the last reported one, so the stub queues a new
            // report on its own and the wheel labels clear.
            Change("wheel", "0");
            WaitFor("lblFanatecWheel", "");
            WaitFor("lblWheelFirmware", "");
            Change("wheel", "10");
            WaitFor("lblFanatecWheel", "Formula V2");

            // Once the file is gone, Present turns false and the monitor thread raises Removed.
            File.Delete(kitFile);
            WaitFor("lblSMKitVersion", NoKit);
            Assert.False(Get<Control>("btnReset").Visible);
            Assert.False(Get<Control>("btnRefresh").Visible);
            Plug("0E03", "0528", 10);
            WaitFor("lblSMKitVersion", "SELNEZO Conversion Kit with Firmware V5.28");
            Assert.True(Get<Control>("btnReset").Visible);
        }

        [Fact]
        public void RefreshResetAndTestWheelSendTheirCommands()
        {
            Plug("2011", "0450", 10);
            Start();
            WaitFor("lblFanatecWheel", "Formula V2");

            // Cleared so that each assertion sees only what the next click sends.
            output.GetStringBuilder().Clear();
            Get<System.Windows.Forms.Button>("btnRefresh").PerformClick();
            // Asserted with no pumping, so the write happens inside the click handler. The stub
            // reads DE FA AD from bytes 2 to 4 and queues an input report.
            Assert.Contains("Kit received 00 00 DE FA AD", output.ToString());

            Get<System.Windows.Forms.Button>("btnReset").PerformClick();
            // AC increments SimulatedKit.Resets. After that, every device opened earlier reports
            // itself absent, so the window has to find the kit again before the labels below come
            // back.
            Assert.Contains("Kit received 00 00 DE FA AC", output.ToString());
            WaitFor("lblSMKitVersion", "SELNEZO Conversion Kit with Firmware V4.50");
            WaitFor("lblFanatecWheel", "Formula V2");

            output.GetStringBuilder().Clear();
            Get<System.Windows.Forms.Button>("btnTestDisplay").PerformClick();
            // Keeps only the lines the kit logged; frames[0] is the first write the test button
            // sent.
            var frames = output.ToString().Split('\n').Where(l => l.StartsWith("Kit received")).ToList();
            // Blank display; OLED text "(1)" with LEDs and rumble; LEDs stepped on; blank again.
            Assert.StartsWith("Kit received 00 06 20 20 20 00", frames.First());
            Assert.StartsWith("Kit received 00 06 28 31 29 01 00 00 00 00 00 00 00 00 C8 C8", frames[1]);
            Assert.Contains(frames, f => f.StartsWith("Kit received 00 06 28 38 29 01 01 01 01 01 01 01 01 01 C8 C8"));
            Assert.StartsWith("Kit received 00 06 20 20 20 00 00", frames.Last());
        }

        [Fact]
        public void FirmwarePanelOpensAndCloses()
        {
            Plug("0E03", "0528", 10);
            Start();
            Assert.True(Pump(() => Get<Control>("btnFirmwareShow").Visible));
            Get<System.Windows.Forms.Button>("btnFirmwareShow").PerformClick();
            Assert.Equal(790, form.Width);
            Get<System.Windows.Forms.Button>("btnCloseFirmware").PerformClick();
            Assert.True(form.Width < 450);
            Assert.True(Get<Control>("btnFirmwareShow").Visible);
        }

        /// <summary>
        /// The command shows which write was used. The PID 0005 kit gets an output report with ID
        /// FF, and both output reports carry DE FA CE in bytes 2 to 4. The 0339 kit gets it one
        /// byte earlier, where WriteFeatureData reads it.
        /// </summary>
        [Theory]
        [InlineData("0E03", "0528", "Kit received 00 00 DE FA CE", "V5.28")]
        [InlineData("0005", "0528", "Kit received FF 00 DE FA CE", "V5.28")]
        [InlineData("0E03", "0339", "Kit received 00 DE FA CE", "V3.39")]
        public void FlashesKitThroughItsBootloader(string pid, string version, string command, string firmware)
        {
            Plug(pid, version, 0);
            Start();
            Assert.True(Pump(() => Get<Control>("btnFirmwareShow").Visible));
            Get<System.Windows.Forms.Button>("btnFirmwareShow").PerformClick();
            Get<ComboBox>("FirmwareFiles").SelectedIndex = 2;
            // txtInfo is read right after the click, so the bootloader request, the hex check and
            // the page writes all finish inside the click handler.
            Get<System.Windows.Forms.Button>("btnFlash").PerformClick();

            var info = Text("txtInfo");
            Assert.Contains("Bootloader mode requested", info);
            Assert.Contains("Hex file validated.", info);
            Assert.Contains("Start - Writing 4 pages", info);
            Assert.Contains("Progress - 4 of 4 pages written", info);
            Assert.Contains("End - Write finished", info);
            Assert.Contains("Firmware update completed successfully.", info);
            // Matches the four pages the write reported in its Start event.
            Assert.Equal(4, Get<ProgressBar>("progressBar").Maximum);
            Assert.Contains(command, output.ToString());
            // 0x1800 is 6144, which is 3 × 2048, so the page starts on a 2048-byte page boundary
            // as Ds30Hex.Store computes it.
            Assert.Contains("Bootloader on COM5 received page 0x001800", output.ToString());
            // WriteDevice sets the mode back to hid after the last page, so the kit then
            // enumerates as its firmware again.
            Assert.Contains("mode=hid", File.ReadAllText(kitFile));
            WaitFor("lblSMKitVersion", "SELNEZO Conversion Kit with Firmware " + firmware);
        }

        [Fact]
        public void FlashesKitFoundInItsBootloader()
        {
            // In bootloader mode, HidDevices.Enumerate finds nothing, and the WMI query shows only
            // the bootloader entity captioned COM5.
            Plug("0E03", "0528", 0, "mode=bootloader");
            Start();
            WaitFor("lblSMKitVersion", "SELNEZO Bootloader found");
            WaitFor("lblFanatecWheel", "In Bootloader mode");
            // The window opens already wide, with the firmware panel showing.
            Assert.Equal(790, form.Width);

            Get<System.Windows.Forms.Button>("btnFlash").PerformClick();
            Assert.Contains("Firmware update completed successfully.", Text("txtInfo"));
            // The kit is already in its bootloader, so no request to enter it is sent.
            Assert.DoesNotContain("Bootloader mode requested", Text("txtInfo"));
            WaitFor("lblSMKitVersion", "SELNEZO Conversion Kit with Firmware V5.28");
        }

        [Fact]
        public void FailedFlashLeavesKitFollowed()
        {
            // The kit is unplugged as Flash is clicked, so no bootloader appears.
            Plug("0E03", "0528", 0);
            Start();
            Assert.True(Pump(() => Get<Control>("btnFirmwareShow").Visible));
            Get<System.Windows.Forms.Button>("btnFirmwareShow").PerformClick();
            File.Delete(kitFile);
            Get<System.Windows.Forms.Button>("btnFlash").PerformClick();
            // After the failed flash, Flash is enabled again, so the user can retry.
            Assert.True(Get<Control>("btnFlash").Enabled);
            WaitFor("lblSMKitVersion", NoKit);

            // A damaged firmware file is refused before anything is written.
            Plug("0E03", "0528", 0, "mode=bootloader");
            WaitFor("lblSMKitVersion", "SELNEZO Bootloader found");
            // This writes over the firmware file in the build output. The finally block puts it
            // back even when the assertion fails, so later tests still find a valid file.
            var hex = AppDomain.CurrentDomain.BaseDirectory + "Firmware/SELNEZO528.hex";
            var good = File.ReadAllText(hex);
            // "damaged" does not start with ':', so ParseHexFile returns on the first line with
            // valid left false.
            File.WriteAllText(hex, "damaged");
            try
            {
                // The click blocks on the message box the tool shows; AnswerMessageBox closes it
                // so the click returns.
                Assert.True(AnswerMessageBox(Get<System.Windows.Forms.Button>("btnFlash").PerformClick));
            }
            finally
            {
                File.WriteAllText(hex, good);
            }
            Assert.DoesNotContain("Hex file validated.", Text("txtInfo"));
            Assert.True(Get<Control>("btnFlash").Enabled && Get<Control>("btnRefresh").Enabled);
            // Switching back to hid lets the kit enumerate as its firmware again, with no write.
            Change("mode", "hid");
            WaitFor("lblSMKitVersion", "SELNEZO Conversion Kit with Firmware V5.28");
        }

        /// <summary>
        /// Runs the action, closing the message box it shows; true if it showed one.
        /// </summary>
        private bool AnswerMessageBox(Action action)
        {
            var shown = false;
            // A Windows Forms timer ticks on the UI thread. The message box's modal loop keeps
            // handling messages, so the tick runs while the action is still blocked inside it.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Every open form other than the main window is taken to be the box and closed.
                // ToList copies the list first, because closing a form changes
                // Application.OpenForms.
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                {
                    shown = true;
                    box.Close();
                }
            };
            timer.Start();
            action();
            // Disposed only after the action returns, so it can close a box at any point while the
            // action runs.
            timer.Dispose();
            return shown;
        }

        [Fact]
        public void ButtonTestShowsPressedButtonsOnWheel()
        {
            Plug("2011", "0450", 10);
            Start();
            WaitFor("lblFanatecWheel", "Formula V2");
            Get<CheckBox>("cbButtonTest").Checked = true;
            var first = Get<PictureBox>("pb_but1");
            var eleventh = Get<PictureBox>("pb_but11");

            // The stub sets bit 0 of Data[0] for button 0, and for button 10 it sets bit 2 (10 %
            // 8) of Data[1] (10 / 8). The two buttons show in pb_but1 and pb_but11.
            Change("buttons", "0,10");
            WaitFor("lblButtons", "Button pressed 0\nButton pressed 10\n");
            Assert.True(first.Visible && eleventh.Visible);
            Assert.NotNull(first.Image);
            Assert.NotNull(eleventh.Image);
            Assert.Equal(new Point(295, 210), first.Location);
            Assert.Equal(new Point(251, 155), eleventh.Location);

            // An empty list still differs from the last reported buttons, so the stub sends a
            // report with no bits set and the markers hide.
            Change("buttons", "");
            WaitFor("lblButtons", "");
            Assert.False(first.Visible || eleventh.Visible);
        }
    }
}
