/*
 * Runs a WinForms tool that finds a conversion kit over USB HID, works out which wheel is attached
 * to it, and flashes new firmware through the ds30 Loader library. Callbacks from the library and
 * HID reads only set state fields: OnUSBData fills the wheel ID, the kit version and the button
 * bytes, and the attach and remove handlers move the kit status. The timer tick is where that
 * state becomes UI changes. Each tick walks two state machines, one over ThisKit.Status and one
 * over ThisWheel.Status. Flashing stops the timer and the read loop, enters the bootloader, writes
 * the hex file and then resets the kit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using ds30Loader;
using HidLibrary;
using MivoVel.Properties;
using System.Windows.Forms;
using System.Management;

namespace MivoVel
{
    public partial class Main : Form
    {
        /// <summary>
        /// Gates the debug, bootloader and character-test buttons, the two beta firmware entries
        /// and the console dumps of raw reports. It also lets btnFlash_Click flash while a wheel is
        /// attached.
        /// </summary>
        private bool _isAdmin;
        /// <summary>
        /// Set only while btnFlash_Click runs. While it is true, OnUSBData does not re-arm the HID
        /// read, so no reads compete with the bootloader.
        /// </summary>
        private bool _isFlash;
        /// <summary>
        /// Toggled by EnterDebuggingMode. The toggled value is what btnDebugMode_Click uses to
        /// choose the button caption.
        /// </summary>
        private bool _DebugEnabled;
        /// <summary>
        /// Written only by CheckBootloader, which clears it first and sets it when a matching PnP
        /// entity exists.
        /// </summary>
        private bool _isInBootloader;

        /// <summary>
        /// Passed to the ds30 library twice: as the device lookup key in btnFlash_Click and as the
        /// accepted device name in Setupds30Settings.
        /// </summary>
        private readonly string DeviceName = "PIC24FJ64GB202";
        /// <summary>
        /// Copied into Ds30Settings.BaudRate by Setupds30Settings.
        /// </summary>
        private readonly int BaudRate = 11520;

        /// <summary>
        /// Filled by GetDS30_Ports from Ds30Ports.AvailablePortNames. It stays null until the first
        /// flash attempt reaches that call.
        /// </summary>
        private List<string> Ports;
        /// <summary>
        /// Holds the WMI Caption of the last matching bootloader entity found by CheckBootloader.
        /// It becomes the ds30 port name. btnFlash_Click clears it before checking again.
        /// </summary>
        private string Port = "";
        /// <summary>
        /// The first of three USB identities GetConversionKit tries, in order. A match here selects
        /// the productId report layout in OnUSBData.
        /// </summary>
        private const int VendorId = 0x1DD2;
        private const int productId = 0x2011;
        /// <summary>
        /// The second identity tried. Kits with this PID take the same OnUSBData branch as
        /// productId3.
        /// </summary>
        private const int VendorId2 = 0x0EB7;
        private const int productId2 = 0x0E03;
        /// <summary>
        /// The third identity, used with VendorId2. Only an interface with 64-byte input reports is
        /// accepted. This PID also makes command writes put USBreportID in byte 0, and it disables
        /// debug mode.
        /// </summary>
        private const int productId3 = 5;
        /// <summary>
        /// Set once Ds30Loader.Initialize succeeds, so later flashes skip initialisation and the
        /// event re-registration.
        /// </summary>
        private bool DS30InitDone;
        /// <summary>
        /// Kit firmware below this uses feature reports for the reset and bootloader commands.
        /// GetWheelDetails also falls back to the basic wheel image below it.
        /// </summary>
        private double fwvMinimum = 4;
        /// <summary>
        /// Kit firmware at or above this is asked for wheel details, and its USB reports are parsed
        /// in OnUSBData.
        /// </summary>
        private double fwvIdentifyWheel = 4.1;
        /// <summary>
        /// At or above this, the tick shows the driver-based text and hides the wheel test
        /// controls. Below it (down to fwvIdentifyWheel) those controls are offered.
        /// </summary>
        private double fwvFanatecDriver = 5;
        private Wheel ThisWheel;
        private Kit ThisKit;
        /// <summary>
        /// Kit version reported inside USB data, as major + minor/100. Zero means no report has
        /// arrived since the kit connected.
        /// </summary>
        private double fwKitVersion;
        /// <summary>
        /// Shared text that the tick both writes and compares against, so the label is only
        /// reassigned when it differs.
        /// </summary>
        private static string NoKitFoundtext = "No SELNEZO Conversion kit found";
        /// <summary>
        /// First 16 bytes of the latest input report from a productId kit. That gives 128 bits, one
        /// per entry of buttonState.
        /// </summary>
        private byte[] WheelOut = new byte[16];
        /// <summary>
        /// Byte 0 of command writes and the ReportId for btnRefresh_Click. GetConversionKit sets it
        /// to 255 for productId3 and 0 otherwise.
        /// </summary>
        private byte USBreportID;
        /// <summary>
        /// One flag per bit of WheelOut. ProcessWheelOut rebuilds it in bit order.
        /// </summary>
        bool[] buttonState = new bool[128];
        /// <summary>
        /// Set by OnUSBData when new button bytes arrive. Cleared by ProcessWheelOut, but only
        /// while button testing is checked.
        /// </summary>
        private bool WheelOut_Ready_to_report = false;
        /// <summary>
        /// 19 button markers followed by 4 hat markers. ButtonPresses positions the entry at index
        /// i from ButtonMap[i].
        /// </summary>
        private PictureBox[] pictureBoxs = new PictureBox[23];
        /// <summary>
        /// Wheel ID recorded when a wheel was last shown. On disconnect, ID 7 sends the wheel state
        /// back to NeverConnected instead of Currently_Disconnected.
        /// </summary>
        public int RemovedWheelID = 0;
        /// <summary>
        /// Marker type and position for each button index. ResetButtons fills every entry with a
        /// default. GetWheelDetails overrides entries 0–15 for wheel ID 10.
        /// </summary>
        Button[] ButtonMap = new Button[32];
        Button[] HatMap = new Button[5];

        /// <summary>
        /// Items in display order; FirmwareFiles lists the same entries at the same indexes. The
        /// tick compares the kit version with entry 0 to decide whether newer firmware exists.
        /// </summary>
        private List<FirmwareFile> FirmwareList = new List<FirmwareFile>();

        /// <summary>
        /// Signature used to marshal ds30 events onto the UI thread through BeginInvoke.
        /// </summary>
        private delegate void ds30WriteingDelegate(object obj, Ds30EventArgs e);

        /// <summary>
        /// Builds the form, fills the firmware list and combo box, and through Setup starts the
        /// first kit search.
        /// </summary>
        public Main()
        {
            InitializeComponent();
            softVersion.Text = "Software > ";
            lblButtons.Text = string.Empty;

            // A network-deployed (ClickOnce) install shows its deployment version. Any other
            // install shows the assembly product version.
            if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
                softVersion.Text += System.Deployment.Application.ApplicationDeployment.CurrentDeployment.CurrentVersion?.ToString();
            else
                softVersion.Text += Application.ProductVersion;
            // Runs before the list is built. Setup only uses the controls and kit state, not
            // FirmwareList.
            Setup();
            // The admin beta entries are added first, so for admins entry 0 is 6.00. The update
            // banner and the default selection then track the beta instead of 5.28.
            if (_isAdmin)
                FirmwareList.Add(new FirmwareFile
                {
                    DisplayName = "Version 6.00 Beta",
                    FileName = "SELNEZO600b.hex",
                    Version = 6.00
                });

            if (_isAdmin)
                FirmwareList.Add(new FirmwareFile
                {
                    DisplayName = "Version 5.27b Beta",
                    FileName = "SELNEZO527b.hex",
                    Version = 5.27
                });

            // Entries go newest to oldest. Entry 0 is taken as the latest release, so a new
            // release must be inserted at the top, not appended.
            FirmwareList.Add(new FirmwareFile
            {
                DisplayName = "Version 5.28 (Fanatec Driver)",
                FileName = "SELNEZO528.hex",
                Version = 5.28
            });
            FirmwareList.Add(new FirmwareFile
            {
                DisplayName = "Version 5.27 (Fanatec Driver)",
                FileName = "SELNEZO527.hex",
                Version = 5.27
            });
            FirmwareList.Add(new FirmwareFile
            {
                DisplayName = "Version 5.25 (Fanatec Driver)",
                FileName = "SELNEZO525.hex",
                Version = 5.25
            });
            FirmwareList.Add(new FirmwareFile
            {
                DisplayName = "Version 5.24 (Fanatec Driver)",
                FileName = "SELNEZO524.hex",
                Version = 5.24
            });
            FirmwareList.Add(new FirmwareFile
            {
                DisplayName = "Version 5.22 (Fanatec Driver)",
                FileName = "SELNEZO522.hex",
                Version = 5.22
            });
            FirmwareList.Add(new FirmwareFile
            {
                DisplayName = "Version 5.21 (Fanatec Driver)",
                FileName = "SELNEZO521.hex",
                Version = 5.21
            });
            FirmwareList.Add(new FirmwareFile
            {
                DisplayName = "Version 4.10 (Fanaleds)",
                FileName = "SELNEZO410.hex",
                Version = 4.10
            });
            FirmwareList.Add(new FirmwareFile
            {
                DisplayName = "Version 3.39 (Fanaleds)",
                FileName = "SELNEZO339.hex",
                Version = 3.39
            });
            FirmwareList.Add(new FirmwareFile
            {
                DisplayName = "Version 3.35 (Fanaleds)",
                FileName = "SELNEZO335.hex",
                Version = 3.35
            });
            FirmwareList.Add(new FirmwareFile
            {
                DisplayName = "Version 3.34 (Fanaleds)",
                FileName = "SELNEZO334.hex",
                Version = 3.34
            });
            // The combo items must stay parallel to FirmwareList, because btnFlash_Click indexes
            // FirmwareList by FirmwareFiles.SelectedIndex.
            foreach (var fw in FirmwareList)
            {
                FirmwareFiles.Items.Add(fw.DisplayName);
            }
            // Preselects entry 0, the newest firmware in the list. This would throw if the list
            // were empty.
            FirmwareFiles.SelectedIndex = 0;
            lblFirmwareUpdate.Text = string.Empty;
        }

        /// <summary>
        /// Resets the form to its collapsed, no-kit state with fresh Kit and Wheel objects, then
        /// searches for a kit. It is used at start-up and after every reset command.
        /// </summary>
        private void Setup()
        {
            // A width of 445 hides everything from x=447 rightwards, which is the firmware panel.
            // btnFirmwareShow_Click widens the form to 790 to show it.
            Size = new System.Drawing.Size(445, 650);
            InitialiseButtonPics();
            btnFirmwareShow.Visible = false;
            btnReset.Visible = false;
            btnTestDisplay.Visible = false;
            cbButtonTest.Visible = false;
            btnRefresh.Visible = false;

            if (_isAdmin)
            {
                btnDebugMode.Visible = true;
                btnBootloader.Visible = true;
                btnDisplayChars.Visible = true;
            }
            else
            {
                btnDebugMode.Visible = false;
                btnBootloader.Visible = false;
                btnDisplayChars.Visible = false;
            }

            // Replacing both objects drops any previous HID handle reference and wheel data. Both
            // state machines start again from NeverConnected.
            ThisKit = new Kit();
            ThisWheel = new Wheel();
            ThisKit.HID = null;
            ThisKit.Name = NoKitFoundtext;
            ThisKit.Status = _Connection_Status.NeverConnected;
            ThisWheel.Status = _Connection_Status.NeverConnected;
            lblSMKitVersion.Text = string.Empty;
            lblFanatecWheel.Text = string.Empty;
            lblWheelFirmware.Text = string.Empty;

            // Must come after the statuses are set to NeverConnected, because GetConversionKit
            // only searches in that state or In_Bootloader.
            GetConversionKit();
        }

        /// <summary>
        /// Fills pictureBoxs in index order and parents each marker to pb_Wheel, so marker
        /// locations are relative to the wheel image and the transparent background shows the
        /// wheel.
        /// </summary>
        private void InitialiseButtonPics()
        {
            pictureBoxs[0] = pb_but1;
            pictureBoxs[1] = pb_but2;
            pictureBoxs[2] = pb_but3;
            pictureBoxs[3] = pb_but4;
            pictureBoxs[4] = pb_but5;
            pictureBoxs[5] = pb_but6;
            pictureBoxs[6] = pb_but7;
            pictureBoxs[7] = pb_but8;
            pictureBoxs[8] = pb_but9;
            pictureBoxs[9] = pb_but10;
            pictureBoxs[10] = pb_but11;
            pictureBoxs[11] = pb_but12;
            pictureBoxs[12] = pb_but13;
            pictureBoxs[13] = pb_but14;
            pictureBoxs[14] = pb_but15;
            pictureBoxs[15] = pb_but16;
            pictureBoxs[16] = pb_but17;
            pictureBoxs[17] = pb_but18;
            pictureBoxs[18] = pb_but19;
            pictureBoxs[19] = pb_hat1;
            pictureBoxs[20] = pb_hat2;
            pictureBoxs[21] = pb_hat3;
            pictureBoxs[22] = pb_hat4;
            // Markers start hidden. ButtonPresses makes them visible only for pressed buttons.
            for (int i = 0; i < pictureBoxs.Count(); i++)
            {
                pb_Wheel.Controls.Add(pictureBoxs[i]);
                pictureBoxs[i].Visible = false;
            }
            // Gives every ButtonMap entry a default so ButtonPresses never reads a null entry.
            ResetButtons();
        }

        /// <summary>
        /// Polling loop that turns state set elsewhere into UI changes. It runs the kit state
        /// machine first, then the wheel state machine, so a kit change (for example a disconnect)
        /// reaches the wheel in the same pass.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer stays stopped for the whole pass, which may include a WMI query and HID
            // writes. It is restarted at the end, so the next tick comes a full interval after
            // this pass finishes.
            timer1.Stop();
            // Only a productId kit fills WheelOut. ProcessWheelOut decides whether the data is
            // shown.
            if (WheelOut_Ready_to_report)
            {
                ProcessWheelOut();
            }
            // Statuses that have no case here, such as Currently_Disconnected, leave the kit as it
            // is.
            switch (ThisKit.Status)
            {
                // Set by GetConversionKit when the bootloader appears from the no-kit state. It
                // expands the firmware panel once and moves to In_Bootloader so this runs a single
                // time.
                case _Connection_Status.Ready_to_Bootloader:
                    btnFirmwareShow_Click(sender, e);
                    lblSMKitVersion.Text = "SELNEZO Bootloader found";
                    ThisKit.Status = _Connection_Status.In_Bootloader;
                    pb_Wheel.Image = Resources.BootloaderMode;
                    lblFanatecWheel.Text = "In Bootloader mode";
                    break;
                // Keeps checking for the bootloader every tick. When it is gone, GetConversionKit
                // drops back to NeverConnected and looks for the HID kit.
                case _Connection_Status.In_Bootloader:
                    GetConversionKit();
                    break;
                // Searches on every tick until a kit or the bootloader turns up.
                case _Connection_Status.NeverConnected:
                    GetConversionKit();
                    if (lblSMKitVersion.Text != NoKitFoundtext)
                    {
                        lblSMKitVersion.Text = NoKitFoundtext;
                    }
                    lblFirmwareUpdate.Text = string.Empty;
                    break;
                // Version comes from DeviceAttachedHandler. Kits at 3.2 or below stay in
                // Ready_to_Connect with the older-kit text and are re-evaluated each tick.
                case _Connection_Status.Ready_to_Connect:
                    if (ThisKit.Version > 3.2)
                    {
                        // Cleared so the Currently_Connected case only renames the kit after a
                        // fresh version report arrives from OnUSBData.
                        fwKitVersion = 0;
                        lblSMKitVersion.Text = ThisKit.Name;
                        btnFirmwareShow.Visible = true;
                        btnRefresh.Visible = true;
                        btnReset.Visible = true;
                        ThisKit.Status = _Connection_Status.Currently_Connected;
                        // Puts the wheel machine back to its start, so the wheel is queried again
                        // for this kit.
                        ThisWheel.Status = _Connection_Status.NeverConnected;
                        // Example: a non-admin kit at 5.27 against entry 0 at 5.28 gives 5.27 <
                        // 5.28, so the banner appears. At 5.28 it is cleared.
                        if (ThisKit.Version < FirmwareList[0].Version)
                        {
                            lblFirmwareUpdate.Text = "NEW FIRMWARE AVAILABLE";
                        }
                        else
                        {
                            lblFirmwareUpdate.Text = string.Empty;
                        }
                    }
                    else
                    {
                        // No status change, so this message is repeated on every tick.
                        lblSMKitVersion.Text = "Older conversion kit or Leo Bodnar version";
                    }
                    break;
                // Set by DeviceRemovedHandler. Collapses the form, releases the HID device, and
                // starts a fresh kit in NeverConnected so the next tick searches again.
                case _Connection_Status.Ready_to_Disconnect:
                    lblSMKitVersion.Text = NoKitFoundtext;
                    Size = new System.Drawing.Size(445, 650);
                    btnFirmwareShow.Visible = false;
                    btnReset.Visible = false;
                    btnRefresh.Visible = false;
                    // ThisKit.HID must not be null here. It is set whenever the kit reaches
                    // Ready_to_Connect through GetConversionKit.
                    ThisKit.HID.Dispose();
                    ThisKit = new Kit();
                    ThisKit.Status = _Connection_Status.NeverConnected;
                    // The wheel switch below sees this in the same tick and clears the wheel
                    // display.
                    ThisWheel.Status = _Connection_Status.Ready_to_Disconnect;
                    lblFirmwareUpdate.Text = string.Empty;
                    break;
                // Runs on every tick while connected and rewrites the info text each time.
                case _Connection_Status.Currently_Connected:
                    if (fwKitVersion != 0)
                    {
                        // Renames the kit only when the reported version differs from the shown
                        // one. Example: a report of 5.27 gives "V5.27". "#.00" drops a leading
                        // zero, so 0.5 would show as ".50".
                        if (ThisKit.Name != "SELNEZO Conversion Kit with Firmware V" + fwKitVersion.ToString("#.00"))
                        {
                            ThisKit.Version = fwKitVersion;
                            ThisKit.Name = "SELNEZO Conversion Kit with Firmware V" + ThisKit.Version.ToString("#.00");
                            lblSMKitVersion.Text = ThisKit.Name;
                        }
                    }
                    // Kits at fwvFanatecDriver (5) or above also get the firmware banner here.
                    // Below that only the driver-removal text is shown.
                    if (ThisKit.Version >= fwvFanatecDriver)
                    {
                        if (ThisKit.Version < FirmwareList[0].Version)
                        {
                            lblFirmwareUpdate.Text = "NEW FIRMWARE AVAILABLE";
                        }
                        else
                        {
                            lblFirmwareUpdate.Text = string.Empty;
                        }
                        txtMainInfo.Text = lblSMKitVersion.Text + Environment.NewLine +
                                           "Uses Fanatec drivers and Fanalab." + Environment.NewLine +
                                           "All wheel functions will work.";
                    }
                    else
                    {
                        txtMainInfo.Text = lblSMKitVersion.Text + Environment.NewLine +
                                           "This kit does not need drivers and uses Fanaleds for LED and Display.  Please remove Fanatec drivers.";
                    }
                    break;
            }




            // The wheel status is set both here and by OnUSBData, which writes ThisWheel.Status
            // directly from reports.
            switch (ThisWheel.Status)
            {
                case _Connection_Status.NeverConnected:
                    // GetWheel sends a query on every tick while the wheel stays NeverConnected.
                    // OnUSBData ends this by setting Ready_to_Connect or Ready_to_Disconnect.
                    if (ThisKit.Version >= fwvIdentifyWheel)
                    {
                        GetWheel();
                    }
                    else if(ThisKit.Version > 0)
                    {
                        // Kits with a known version below fwvIdentifyWheel cannot be queried, so
                        // they go straight to Ready_to_Connect and the "wheel unavailable" text. A
                        // version of 0 (no kit) waits here.
                        ThisWheel.Status = _Connection_Status.Ready_to_Connect;
                    }

                    break;
                case _Connection_Status.Ready_to_Connect:
                    // Fills name, image and capabilities from ThisWheel.ID, which OnUSBData set.
                    ThisWheel = GetWheelDetails(ThisWheel);

                    if (ThisKit.Version >= fwvIdentifyWheel)
                    {
                        lblFanatecWheel.Text = ThisWheel.Name;
                        lblWheelFirmware.Text = "Wheel firmware version: " + ThisWheel.Firmware;
                        // The manual display test and button test are only offered for kit
                        // firmware from 4.1 up to below 5.
                        if (ThisKit.Version < fwvFanatecDriver)
                        {
                            btnTestDisplay.Visible = true;
                            cbButtonTest.Visible = true;
                        }
                        else
                        {
                            btnTestDisplay.Visible = false;
                            cbButtonTest.Visible = false;
                        }
                        // Sends a blank display frame whenever a wheel is identified. That needs
                        // ThisKit.HID to be open.
                        BlankDisplay();
                        // Kept so the disconnect case can tell whether the wheel that left had ID
                        // 7.
                        RemovedWheelID = ThisWheel.ID;
                    }
                    else
                    {
                        // Old firmware cannot report the wheel. The text depends on whether the
                        // kit itself is connected.
                        if (ThisKit.Status == _Connection_Status.Currently_Connected)
                        {
                            lblFanatecWheel.Text = "Wheel unavailable...";
                            lblWheelFirmware.Text = "Kit firmware lower than V4.10";
                            btnTestDisplay.Visible = false;
                        }
                        else
                        {
                            lblFanatecWheel.Text = string.Empty;
                            lblWheelFirmware.Text = string.Empty;
                            btnTestDisplay.Visible = false;
                        }
                    }
                    pb_Wheel.Image = ThisWheel.Image;
                    // Moves out of Ready_to_Connect so the details are applied once per report.
                    ThisWheel.Status = _Connection_Status.Currently_Connected;
                    break;
                // A new Wheel discards the old ID and capabilities. GetWheelDetails then picks the
                // no-wheel, bootloader or basic image for the current kit state.
                case _Connection_Status.Ready_to_Disconnect:
                    ThisWheel = new Wheel();
                    ThisWheel = GetWheelDetails(ThisWheel);
                    lblFanatecWheel.Text = ThisWheel.Name;
                    lblWheelFirmware.Text = string.Empty;
                    pb_Wheel.Image = ThisWheel.Image;
                    btnTestDisplay.Visible = false;
                    cbButtonTest.Visible = false;
                    // Only ID 7 returns to NeverConnected and is polled again with GetWheel. Any
                    // other wheel waits in Currently_Disconnected, which no case handles, until
                    // OnUSBData reports again.
                    if (RemovedWheelID == 7)
                    {
                        ThisWheel.Status = _Connection_Status.NeverConnected;
                    }
                    else
                    {
                        ThisWheel.Status = _Connection_Status.Currently_Disconnected;
                    }
                    // Restores the default marker positions, so a ButtonMap layout set for one
                    // wheel does not carry over to the next.
                    ResetButtons();
                    break;
            }

            timer1.Start();
        }

        /// <summary>
        /// Completion callback for HID reads. It only updates fields (wheel ID and status,
        /// fwKitVersion, WheelOut) and writes to the console, then arms the next read, which makes
        /// it a read loop.
        /// </summary>
        private void OnUSBData(HidReport report)
        {
            try
            {
                // Kits below fwvIdentifyWheel, or kits not yet Currently_Connected, have their
                // reports ignored but still re-armed below.
                if (ThisKit!=null && ThisKit.Version >= fwvIdentifyWheel)
                {
                    if (ThisKit.Status == _Connection_Status.Currently_Connected)
                    {
                        string strData = "Data ";
                        // productId2 and productId3 kits answer the wheel query with a report
                        // whose first byte is 221. productId kits put the wheel data at the end of
                        // their regular reports.
                        if (ThisKit.PID == productId2 || ThisKit.PID == productId3)
                        {
                            // Layout of this reply: byte 1 is the kit major version, byte 2 the
                            // minor, byte 3 the wheel ID and byte 4 the wheel firmware.
                            if (report.Data[0] == 221)
                            {
                                ThisWheel.ID = report.Data[3];
                                // Wheel ID 7 always records firmware 0, whatever byte 4 holds.
                                if(ThisWheel.ID == 7)
                                {
                                    ThisWheel.Firmware = 0;
                                }
                                else
                                {
                                    ThisWheel.Firmware = report.Data[4];
                                }
                                // The minor byte is read through its two-digit hex text. Example:
                                // byte 1 = 5 and byte 2 = 0x27 give "27", then 27.0, and
                                // fwKitVersion = 5 + 27/100 = 5.27.
                                var minorVersion = Convert.ToDouble(BitConverter.ToString(new[] { report.Data[2] }));
                                fwKitVersion = report.Data[1] + minorVersion / 100;
                                // ID 0 means no wheel is attached, so the tick clears the wheel
                                // display. Any other ID triggers the details lookup.
                                if (ThisWheel.ID == 0)
                                {
                                    ThisWheel.Status = _Connection_Status.Ready_to_Disconnect;
                                }
                                else
                                {
                                    ThisWheel.Status = _Connection_Status.Ready_to_Connect;
                                }

                            }
                        }
                        else
                        {
                            // productId kits put a wheel record in bytes 61–63 when byte 61 is 1.
                            // A value of 255 at byte 62 is skipped. This relies on reports of at
                            // least 64 bytes.
                            if (report.Data[61] == 1 && report.Data[62] != 255)
                            {
                                ThisWheel.ID = report.Data[62];
                                if (ThisWheel.ID == 7)
                                {
                                    ThisWheel.Firmware = 0;
                                }
                                else
                                {
                                    ThisWheel.Firmware = report.Data[63];
                                }
                                if (ThisWheel.ID == 0)
                                {
                                    ThisWheel.Status = _Connection_Status.Ready_to_Disconnect;
                                }
                                else
                                {
                                    ThisWheel.Status = _Connection_Status.Ready_to_Connect;
                                }
                            }
                            // Reports starting with 221 are only dumped to the console for admins.
                            // Every other report feeds the button test.
                            if (report.Data[0] == 221)
                            {
                                for (int i = 0; i < report.Data.Length; i++)
                                    strData += report.Data[i].ToString("X2") + " ";

                                if (_isAdmin)
                                    Console.WriteLine(strData);
                            }
                            else
                            {
                                // Copies bytes 0–15 for ProcessWheelOut. The next tick picks them
                                // up through WheelOut_Ready_to_report.
                                for (int i = 0; i < 16; i++)
                                {
                                    WheelOut[i] = report.Data[i];
                                }
                                WheelOut_Ready_to_report = true;

                                if (_isAdmin)
                                {
                                    for (int i = 0; i < report.Data.Length; i++)
                                        strData += report.Data[i].ToString("X2") + " ";

                                    Console.WriteLine(strData);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures while parsing, such as a short report, are logged and swallowed, so the
                // read below is still re-armed.
                Console.WriteLine("Error in OnReport Event: " + ex.Message);
            }

            // Re-arms the read unless a flash is running or the kit handle is gone. While
            // flashing, the loop stops for good until another read is started, which
            // GetConversionKit does for a newly found kit.
            if (!_isFlash && ThisKit!=null && ThisKit.HID!=null)
                ThisKit.HID.ReadReport(OnUSBData);
        }

        /// <summary>
        /// Moves, re-images and shows or hides the markers from ButtonMap and buttonState. It also
        /// lists every pressed index from 0 to 31 in lblButtons.
        /// </summary>
        private void ButtonPresses()
        {

            lblButtons.Text = "";
            for (int i = 0; i < ButtonMap.Length; i++)
            {
                // ButtonMap has 32 entries but there are only 23 markers. Indexes 23–31 are
                // reported in the label only. Indexes 19–22 drive the hat markers.
                if (i < pictureBoxs.Length)
                {
                    pictureBoxs[i].Location = ButtonMap[i]._Loc;
                    pictureBoxs[i].Image = GetButtonImage(ButtonMap[i]._Type);
                    pictureBoxs[i].Visible = buttonState[i];
                }
                if (buttonState[i])
                {
                    lblButtons.Text = lblButtons.Text + "Button pressed " + i + "\n";
                }
            }


        }

        /// <summary>
        /// Raised by HidLibrary when monitoring sees the kit. This is the only place Kit.Version is
        /// derived from the USB device attributes, and it hands the kit to the tick through
        /// Ready_to_Connect.
        /// </summary>
        private void DeviceAttachedHandler()
        {
            if (_isAdmin)
            {
                Console.WriteLine("Conversion Kit attached.");
            }

            ThisKit.Status = _Connection_Status.Ready_to_Connect;
            // The version attribute's hex digits are read as a decimal number. Example: 0x0528
            // becomes "528", then 528, then 5.28.
            ThisKit.Version = double.Parse(Convert.ToString(ThisKit.HID.Attributes.Version, 16).Trim()) / 100;
            ThisKit.Name = "SELNEZO Conversion Kit with Firmware V" + ThisKit.Version.ToString("#.00");
        }

        /// <summary>
        /// Only marks the status; the tick disposes the handle and resets the UI.
        /// </summary>
        private void DeviceRemovedHandler()
        {
            ThisKit.Status = _Connection_Status.Ready_to_Disconnect;
            Console.WriteLine("Conversion Kit removed.");
        }

        /// <summary>
        /// Sends a debug on/off toggle and returns the new state. productId3 kits are always
        /// reported as off and nothing is sent. Other kits below fwvIdentifyWheel return the state
        /// unchanged.
        /// </summary>
        private bool EnterDebuggingMode()
        {
            if (ThisKit.PID == productId3)
            {
                _DebugEnabled = false;
            }
            else if (ThisKit.Version >= fwvIdentifyWheel)
            {
                var outputData = new byte[ThisKit.HID.Capabilities.OutputReportByteLength];
                outputData[0] = 0x00;
                outputData[1] = 0;
                outputData[2] = 0xde;
                outputData[3] = 0xfa;

                // The fifth byte carries 0xdd to turn debug off and 0xde to turn it on, and the
                // flag flips to match.
                if (_DebugEnabled)
                {
                    outputData[4] = 0xdd;
                    _DebugEnabled = false;
                }
                else
                {
                    outputData[4] = 0xde;
                    _DebugEnabled = true;
                }
                ThisKit.HID.Write(outputData);
            }
            // btnDebugMode_Click sets its caption from this value.
            return _DebugEnabled;
        }

        /// <summary>
        /// Sends the kit's reset command, throws away the handle and wheel, and calls Setup so the
        /// kit is found again from scratch. It does nothing when there is no HID handle.
        /// </summary>
        private void SendResetDevice()
        {
            if (ThisKit.HID != null)
            {
                timer1.Stop();
                // Monitoring is turned off first, so the kit dropping off after the command is not
                // routed through DeviceRemovedHandler while Setup rebuilds the state.
                ThisKit.HID.MonitorDeviceEvents = false;
                // Three frame layouts share the same command bytes. productId3 puts USBreportID in
                // byte 0. Firmware at fwvMinimum or above uses an output report with the command
                // from byte 2. Older firmware uses a feature report with the command from byte 1.
                if (ThisKit.PID == productId3)
                {
                    var outputData = new byte[ThisKit.HID.Capabilities.OutputReportByteLength];
                    outputData[0] = USBreportID;
                    outputData[1] = 0;
                    outputData[2] = 0xde;
                    outputData[3] = 0xfa;
                    outputData[4] = 0xAC;
                    ThisKit.HID.Write(outputData);
                }
                else
                {
                    if (ThisKit.Version >= fwvMinimum)
                    {
                        var outputData = new byte[ThisKit.HID.Capabilities.OutputReportByteLength];
                        outputData[0] = 0x00;
                        outputData[1] = 0;
                        outputData[2] = 0xde;
                        outputData[3] = 0xfa;
                        outputData[4] = 0xAC;
                        ThisKit.HID.Write(outputData);
                    }
                    else
                    {
                        // Feature reports are sized by FeatureReportByteLength, not the output
                        // report length.
                        var outputData = new byte[ThisKit.HID.Capabilities.FeatureReportByteLength];
                        outputData[0] = 0x00;
                        outputData[1] = 0xde;
                        outputData[2] = 0xfa;
                        outputData[3] = 0xAC;
                        ThisKit.HID.WriteFeatureData(outputData);
                    }
                }
                // Disposed here. Setup then creates a new Kit and only reaches a device again
                // through enumeration.
                ThisKit.HID.Dispose();
                ThisWheel = null;
                pb_Wheel.Image = Resources.SELNEZO_NoWheel;
                // Setup replaces the nulled ThisWheel before the timer restarts, so the tick never
                // sees a null wheel.
                Setup();
                timer1.Start();
            }
        }

        /// <summary>
        /// Sends the enter-bootloader command with the same three layouts as SendResetDevice, using
        /// 0xCE where the reset uses 0xAC. The handle stays open, and the kit is picked up again as
        /// a bootloader by later checks.
        /// </summary>
        private void SendSetIntoBootLoader()
        {
            if (ThisKit.HID != null)
            {
                if (ThisKit.PID == productId3)
                {
                    var outputData = new byte[ThisKit.HID.Capabilities.OutputReportByteLength];
                    outputData[0] = USBreportID;
                    outputData[1] = 0;
                    outputData[2] = 0xde;
                    outputData[3] = 0xfa;
                    outputData[4] = 0xCE;
                    ThisKit.HID.Write(outputData);
                }
                else
                {
                    if (ThisKit.Version >= fwvMinimum)
                    {
                        var outputData = new byte[ThisKit.HID.Capabilities.OutputReportByteLength];
                        outputData[0] = 0x00;
                        outputData[1] = 0;
                        outputData[2] = 0xde;
                        outputData[3] = 0xfa;
                        outputData[4] = 0xCE;
                        ThisKit.HID.Write(outputData);
                    }
                    else
                    {
                        var outputData = new byte[ThisKit.HID.Capabilities.FeatureReportByteLength];
                        outputData[0] = 0x00;
                        outputData[1] = 0xde;
                        outputData[2] = 0xfa;
                        outputData[3] = 0xCE;
                        ThisKit.HID.WriteFeatureData(outputData);
                        // Only the feature-report path waits 2 s after writing. btnFlash_Click
                        // waits another 1 s after this returns.
                        System.Threading.Thread.Sleep(2000);
                    }

                }
                // Logged as soon as the command is written. Nothing here confirms the bootloader
                // has appeared.
                AddInfoText("Bootloader mode requested", 1);
            }
        }

        /// <summary>
        /// Puts every ButtonMap entry back to a plain button at (400, 50) in pb_Wheel coordinates,
        /// which is the default for wheels with no layout.
        /// </summary>
        private void ResetButtons()
        {
            for (int i = 0; i < ButtonMap.Count(); i++)
            {
                ButtonMap[i] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(400, 50) };
            }

        }
        /// <summary>
        /// Turns WheelOut into buttonState bit by bit and redraws. BitArray takes bit 0 of byte 0
        /// first. Example: byte 0 = 0x05 and the rest zero marks buttons 0 and 2 only.
        /// </summary>
        private void ProcessWheelOut()
        {
            if (cbButtonTest.Checked)
            {
                var bitsArr = new System.Collections.BitArray(WheelOut);
                for (int iLoop = 0; iLoop < bitsArr.Length; iLoop++)
                {
                    if (bitsArr[iLoop])
                    {
                        buttonState[iLoop] = true;
                    }
                    else buttonState[iLoop] = false;
                }
                ButtonPresses();
                // Cleared only inside the checked branch, so with testing off the flag stays set
                // and nothing is drawn.
                WheelOut_Ready_to_report = false;
            }
        }

        /// <summary>
        /// Looks for the bootloader first, then for the kit under its three USB identities. A kit
        /// it finds is opened, hooked up and has its read loop started. It only acts when the kit
        /// is NeverConnected or In_Bootloader.
        /// </summary>
        private void GetConversionKit()
        {
            if ((ThisKit.Status == _Connection_Status.NeverConnected) || (ThisKit.Status == _Connection_Status.In_Bootloader))
            {
                // The WMI scan runs on every call, which means on every tick while no kit is
                // connected.
                bool isBootloaderDetected = CheckBootloader();
                if (isBootloaderDetected)
                {
                    pb_Wheel.Image = Resources.BootloaderMode;
                    lblFanatecWheel.Text = "In Bootloader mode";
                }
                else
                {
                    ThisKit.Status = _Connection_Status.NeverConnected;
                    pb_Wheel.Image = Resources.SELNEZO_NoWheel;
                    lblFanatecWheel.Text = "";
                    Size = new System.Drawing.Size(445, 650);
                }

                // Only a change from no-kit is marked Ready_to_Bootloader. When the status is
                // already In_Bootloader it is left as it is. Either way HID enumeration is skipped
                // while the bootloader is present.
                if (isBootloaderDetected)
                {
                    if (ThisKit.Status == _Connection_Status.NeverConnected)
                        ThisKit.Status = _Connection_Status.Ready_to_Bootloader;
                    return;
                }
                // The order matters: productId wins over productId2, which wins over productId3.
                // The first match decides the PID, the report ID and the report layout used
                // everywhere else.
                ThisKit.HID = HidDevices.Enumerate(VendorId, productId).FirstOrDefault();
                if (ThisKit.HID == null)
                {
                    ThisKit.HID = HidDevices.Enumerate(VendorId2, productId2).FirstOrDefault();
                    if (ThisKit.HID == null)
                    {
                        // Takes the first productId3 interface with 64-byte input reports. If none
                        // qualifies, HID stays null and no kit is found on this pass.
                        var hidDevices = HidDevices.Enumerate(VendorId2, productId3).ToList();
                        foreach (var dev in hidDevices)
                            if (dev.Capabilities.InputReportByteLength == 64)
                            {
                                ThisKit.HID = dev;
                                break;
                            }
                        if (ThisKit.HID != null)
                        {
                            // productId3 frames carry 255 in byte 0. The other kits use 0.
                            USBreportID = 255;
                            ThisKit.PID = productId3;
                        }
                    }
                    else
                    {
                        USBreportID = 0;
                        ThisKit.PID = productId2;
                    }
                }
                else
                {
                    USBreportID = 0;
                    ThisKit.PID = productId;
                }

                // The status is set before the device is opened, so the next tick handles the new
                // kit. The version needed there comes from DeviceAttachedHandler.
                if (ThisKit.HID != null)
                {
                    ThisKit.Status = _Connection_Status.Ready_to_Connect;
                    ThisKit.HID.OpenDevice();
                    ThisKit.HID.Inserted += DeviceAttachedHandler;
                    ThisKit.HID.Removed += DeviceRemovedHandler;
                    ThisKit.HID.MonitorDeviceEvents = true;
                    // Starts the read loop that OnUSBData keeps going.
                    ThisKit.HID.ReadReport(OnUSBData);
                }

            }

        }

        /// <summary>
        /// Sends the wheel query to a connected kit. The answer arrives through OnUSBData.
        /// productId3 sends a raw frame with the report ID in byte 0. Other kits send an HidReport
        /// whose command starts at byte 1.
        /// </summary>
        private void GetWheel()
        {
            if (ThisKit.HID != null && ThisKit.Status == _Connection_Status.Currently_Connected)
            {
                if (ThisKit.PID == productId3)
                {
                    // Sized one byte shorter than the output report, like the HidReport branch,
                    // but sent with a plain Write.
                    Byte[] buffer = new Byte[ThisKit.HID.Capabilities.OutputReportByteLength - 1];
                    buffer[0] = USBreportID;
                    buffer[1] = 0;
                    buffer[2] = 0xde;
                    buffer[3] = 0xfa;
                    buffer[4] = 0xad;
                    ThisKit.HID.Write(buffer);
                }
                else
                {
                    // HidReport keeps the report ID apart from Data, so Data is one byte shorter
                    // than the full output report.
                    Byte[] buffer = new Byte[ThisKit.HID.Capabilities.OutputReportByteLength - 1];
                    HidReport report = new HidReport(ThisKit.HID.Capabilities.OutputReportByteLength - 1);
                    buffer[0] = 0x00;
                    buffer[1] = 0xde;
                    buffer[2] = 0xfa;
                    buffer[3] = 0xad;
                    report.Data = buffer;
                    ThisKit.HID.WriteReport(report);
                }
            }
        }

        /// <summary>
        /// Plain buttons and any unlisted type get the round image. Only hatpress gets the arrow
        /// image.
        /// </summary>
        private Bitmap GetButtonImage(BType t)
        {
            Bitmap outImage;
            switch (t)
            {
                case BType.button:
                    outImage = Properties.Resources.bp1;
                    break;
                case BType.hatpress:
                    outImage = Properties.Resources.arrow_push;
                    break;
                default:
                    outImage = Properties.Resources.bp1;
                    break;
            }
            return outImage;
        }

        /// <summary>
        /// A tabLevel of 0 or more starts a new line (unless the box is empty) and indents by four
        /// spaces per level. Example: level 1 gives a new line with "    " in front. A negative
        /// level appends to the current line unindented.
        /// </summary>
        private void AddInfoText(string info, int tabLevel)
        {
            if (tabLevel >= 0)
            {
                if (txtInfo.TextLength > 0)
                    txtInfo.AppendText(Environment.NewLine);
                for (var i = 0; i < tabLevel; i++)
                    info = "    " + info;
            }

            // Skips the append once the text box is disposed. The newline above has already been
            // written by then.
            if (!txtInfo.IsDisposed)
                txtInfo.AppendText(info);
        }

        private void btnDisplayChars_Click(object sender, EventArgs e)
        {
            DisplayCharTest();
        }

        private void BtnInstructions_Click(object sender, EventArgs e)
        {
            var sInfo = new ProcessStartInfo("https://wheelkit.example/instructions/");
            Process.Start(sInfo);
        }

        /// <summary>
        /// Sends the same wheel query as GetWheel for non-productId3 kits, but with ReportId set to
        /// USBreportID. It assumes ThisKit.HID is open; the button is only shown once a kit is
        /// connected.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            //Refresh data
            byte[] buffer = new byte[ThisKit.HID.Capabilities.OutputReportByteLength - 1];
            HidReport report = new HidReport(ThisKit.HID.Capabilities.OutputReportByteLength - 1);
            buffer[0] = 0x00;
            buffer[1] = 0xde;
            buffer[2] = 0xfa;
            buffer[3] = 0xad;
            // 255 for productId3 kits, 0 otherwise.
            report.ReportId = USBreportID;
            report.Data = buffer;
            ThisKit.HID.WriteReport(report);
        }

        private void btnBootloader_Click(object sender, EventArgs e)
        {
            SendSetIntoBootLoader();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            SendResetDevice();
        }

        /// <summary>
        /// The caption shows the action the next click will take.
        /// </summary>
        private void btnDebugMode_Click(object sender, EventArgs e)
        {
            if (EnterDebuggingMode())
            {
                btnDebugMode.Text = "Turn Debug OFF";
            }
            else
            {
                btnDebugMode.Text = "Turn Debug ON";
            }

        }

        /// <summary>
        /// Widening to 790 shows the panel at x=447 and above. The show button hides until
        /// btnCloseFirmware_Click narrows the form again.
        /// </summary>
        private void btnFirmwareShow_Click(object sender, EventArgs e)
        {
            Size = new System.Drawing.Size(790, 650);
            btnFirmwareShow.Visible = false;
        }

        private void btnCloseFirmware_Click(object sender, EventArgs e)
        {
            Size = new System.Drawing.Size(445, 650);
            btnFirmwareShow.Visible = true;
        }
        private void btnChangeLog_Click(object sender, EventArgs e)
        {
            var sInfo = new ProcessStartInfo("https://wheelkit.example/instructions/");
            Process.Start(sInfo);
        }
        /// <summary>
        /// Flashes the selected hex file. It puts the kit into the bootloader if needed, starts the
        /// ds30 Loader once, checks the hex file and writes it over the bootloader port. A
        /// successful write ends with a reset, which rebuilds the kit state.
        /// </summary>
        private void btnFlash_Click(object sender, EventArgs e)
        {
            // Non-admins are blocked while a wheel ID is recorded. ID 0 means no wheel.
            if (ThisWheel.ID != 0 && !_isAdmin)
            {
                MessageBox.Show("You cannot flash the conversion kit while it is connected to a wheel.  Remove the kit from the wheel and then you can update the firmware.");
            }
            else
            {
                btnFlash.Enabled = false;
                btnRefresh.Enabled = false;
                btnReset.Enabled = false;
                // Firmware files are expected in a Firmware folder next to the executable, chosen
                // by the combo index.
                var fname = AppDomain.CurrentDomain.BaseDirectory + @"Firmware\" + FirmwareList[FirmwareFiles.SelectedIndex].FileName;
                timer1.Stop();
                // Stopping the timer and setting _isFlash pauses both the tick state machine and
                // the HID read loop for the rest of the flash.
                _isFlash = true;
                // A kit already in the bootloader skips the request. Otherwise the kit is asked to
                // switch and then polled.
                if (ThisKit.Status != _Connection_Status.In_Bootloader)
                {
                    //set into bootloader
                    SendSetIntoBootLoader();
                    // sleep a bit so that the device can reset and go into bootloader
                    System.Threading.Thread.Sleep(1000);
                    // Up to 50 WMI scans with no pause between them. The loop ends as soon as the
                    // bootloader is seen.
                    for (int i = 0; i < 50; i++)
                    {
                        if (CheckBootloader())
                            break;
                    }
                }

                if (!DS30InitDone)
                {
                    var processPath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
                    var result = false;

                    // Add the event registration so we can receive info about what
                    // the system is doing
                    Ds30Events.Ds30Event -= Ds30LoaderEventHandler;
                    // Removing before adding keeps a single subscription, even if an earlier
                    // initialisation failed after subscribing.
                    Ds30Events.Ds30Event += Ds30LoaderEventHandler;

                    // The library is given the executable's folder. On failure the flash carries
                    // on, and the DS30InitDone check below stops the write.
                    Ds30Loader.Initialize(processPath, 0, ref result);
                    if (!result)
                    {
                        MessageBox.Show("Failed to initialize ds30 Loader.", "", MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                        Cursor = Cursors.Default;
                        DS30InitDone = false;
                    }
                    else
                    {
                        DS30InitDone = true;
                    }
                }

                // Cleared so that Port can only come from the CheckBootloader call right after it.
                Port = string.Empty;
                // The port name is taken from the bootloader's WMI caption during this check.
                if (CheckBootloader())
                {
                    if (DS30InitDone)
                    {
                        // Fills Ports. An empty list stops the write.
                        GetDS30_Ports();
                        if (Ports.Count() == 0)
                        {
                            AddInfoText("No SELNEZO Bootloader port not found.", 1);
                        }
                        else
                        {

                            Cursor = Cursors.WaitCursor;
                            // Looks up the device definition by DeviceName. An unknown device
                            // restores the buttons, timer and read flag before returning.
                            var ds30Dev = Ds30DeviceDb.DeviceGet(DeviceName);
                            if (ds30Dev == null)
                            {
                                MessageBox.Show("Unknown device, write aborted.", "", MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                                Cursor = Cursors.Default;
                                timer1.Start();
                                _isFlash = false;
                                btnFlash.Enabled = true;
                                btnRefresh.Enabled = true;
                                btnReset.Enabled = true;
                                return;
                            }

                            var hex = new Ds30Hex(fname);

                            // BlPlacementP and BlSizeP here match CustomBlPlacementP and
                            // CustomBlSizeP in Setupds30Settings, so change them together.
                            var settings = new Ds30ParseSettings
                            {
                                Device = ds30Dev,
                                AddChecksum = false,
                                AllowBlOverwrite = false,
                                DontWriteEmptyPages = false,
                                NoGotoBl = false,
                                NoGotoUserApp = false,
                                WriteConfigs = false,
                                BlPlacementP = 7,
                                BlSizeP = 7
                            };
                            // check the hex file
                            var valid = false;
                            // Parses with the settings above. An invalid file aborts, after
                            // restoring the same state as the unknown-device path.
                            hex.ParseHexFile(settings, false, 0, ref valid);
                            if (!valid)
                            {
                                MessageBox.Show("Parse of hex file failed, write aborted.", "", MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                                Cursor = Cursors.Default;
                                timer1.Start();
                                _isFlash = false;
                                btnFlash.Enabled = true;
                                btnRefresh.Enabled = true;
                                btnReset.Enabled = true;
                                return;
                            }

                            AddInfoText("Hex file validated.", 1);
                            var written = false;
                            var ds30Settings = new Ds30Settings();
                            var finished = false;
                            // start writing
                            if (Port != String.Empty)
                            {
                                // Writes only when CheckBootloader produced a port name. Otherwise
                                // written stays false and the failure messages follow.
                                Setupds30Settings(ref ds30Settings);
                                Ds30Loader.WriteDevice(hex, ds30Settings, 0, ref written);
                                Cursor = Cursors.Default;
                            }

                            // ds30 events, including progress, reach the UI through
                            // Ds30LoaderEventHandler while this write runs.
                            if (written)
                            {
                                AddInfoText("Firmware update completed successfully.", 1);
                                finished = true;
                            }
                            else
                            {
                                AddInfoText("Port '" + Port + "' is not an SELNEZO Bootloader.", 1);
                            }

                            if (!finished)
                            {
                                AddInfoText("Unable to find SELNEZO Bootloader update failed.", 1);
                            }
                            else
                            {
                                // After a good write, the reset restarts the timer and rebuilds
                                // the kit through Setup. The common tail below then restarts the
                                // timer again and re-enables the buttons.
                                SendResetDevice();
                            }

                        }

                    }
                    else
                    {
                        AddInfoText("Not in bootloader, cannot flash.", 1);
                    }
                }
                // The common tail for every path that does not return early. It puts back the
                // timer, the read-loop flag and the buttons.
                timer1.Start();
                _isFlash = false;
                btnFlash.Enabled = true;
                btnRefresh.Enabled = true;
                btnReset.Enabled = true;
            }
        }
        private void GetDS30_Ports()
        {
            // Port discovery is given the executable's folder, the same as Initialize.
            var processPath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);

            var result = false;
            Ds30Loader.InitializePorts(processPath, 0, ref result);
            Ports = Ds30Ports.AvailablePortNames;

        }
        /// <summary>
        /// Check for bootloader USB VID and PID. If present store its caption as the port name
        /// Connect : USB\VID_04D8&PID_E79B\6&BC4B845&0&3
        /// </summary>
        public bool CheckBootloader()
        {
            // Cleared first, so a scan that finds nothing reports false even after an earlier
            // success.
            _isInBootloader = false;
            string productIdbl = "E79B";
            string vendorIdbl = "04D8";
            var pid = int.Parse(productIdbl, System.Globalization.NumberStyles.AllowHexSpecifier);
            var vid = int.Parse(vendorIdbl, System.Globalization.NumberStyles.AllowHexSpecifier);
            // The hex strings are parsed and then formatted back with X4, giving the fixed prefix
            // "USB\VID_04D8&PID_E79B". Any entity whose PNPDeviceID contains it counts.
            var stringToCheck = @"USB\VID_" + vid.ToString("X4") + @"&PID_" + pid.ToString("X4");
            var moSerch = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PnPEntity");
            var moCollection = moSerch.Get();
            // Scans every PnP entity. When several match, the last one's Caption is left in Port.
            foreach (var o in moCollection)
            {
                var mo = (ManagementObject)o;
                if (mo["PNPDeviceID"].ToString().Contains(stringToCheck))
                {
                    _isInBootloader = true;
                    Port = mo["Caption"].ToString();
                }
            }
            moCollection.Dispose();
            moSerch.Dispose();
            return _isInBootloader;
        }
        /// <summary>
        /// ds30 events may arrive off the UI thread. In that case they are queued onto it with
        /// BeginInvoke, which does not wait. On the UI thread they are shown directly.
        /// </summary>
        private void Ds30LoaderEventHandler(object obj, Ds30EventArgs e)
        {
            // on a multi threaded app this will marshal me back to the UI thread
            if (txtInfo.InvokeRequired)
            {
                ds30WriteingDelegate d = new ds30WriteingDelegate(ShowDs30LoaderEvent);
                BeginInvoke(d, new object[] { obj, e });
            }
            else
            {
                ShowDs30LoaderEvent(obj, e);
            }
        }
        /// <summary>
        /// Logs each event and drives the progress bar. Start sets the range from Data1 and Data2,
        /// Progress sets the value from Data1, and End resets and hides the bar.
        /// </summary>
        private void ShowDs30LoaderEvent(object obj, Ds30EventArgs e)
        {
            // Update the UI to indicate the status
            AddInfoText(e.Status + " - " + e.Message, 1);
            switch (e.Status)
            {
                case Ds30EventArgs.StatusT.Error:
                    if (e.Operation == Ds30EventArgs.OperationT.Verify)
                    {
                        var goodMatch = (bool)e.Data1;
                        var hex = (Ds30Hex)e.Data3;
                    }
                    break;
                // Data1 must fall within the range set by the Start event, or assigning Value
                // throws.
                case Ds30EventArgs.StatusT.Progress:
                    // update the progress count
                    var progress = (int)e.Data1;
                    progressBar.Value = progress;
                    break;
                case Ds30EventArgs.StatusT.End:
                    // turn off the progress bar
                    progressBar.Value = 0;
                    progressBar.Visible = false;
                    break;
                case Ds30EventArgs.StatusT.Start:
                    // Value is zeroed before the new range is set. If the new Minimum is above
                    // zero, the progress bar lifts Value to it.
                    var minimum = (int)e.Data1;
                    var maximum = (int)e.Data2;
                    progressBar.Value = 0;
                    progressBar.Minimum = minimum;
                    progressBar.Maximum = maximum;
                    progressBar.Visible = true;
                    break;
                case Ds30EventArgs.StatusT.Information:
                    break;
                case Ds30EventArgs.StatusT.Warning:
                    break;
                case Ds30EventArgs.StatusT.Success:
                    break;
                case Ds30EventArgs.StatusT.Fail:
                    break;
                case Ds30EventArgs.StatusT.OperationCanceled:
                    break;
                default:
                    // Statuses outside the listed set are written directly, without the
                    // indentation of AddInfoText.
                    txtInfo.Text += "Unhandled event status" + Environment.NewLine;
                    break;
            }
        }
        /// <summary>
        /// Configure the settings
        /// </summary>
        /// <param name="ds30Settings">ds30 settings</param>
        private void Setupds30Settings(ref Ds30Settings ds30Settings)
        {
            // Uses the port found by CheckBootloader, serial framing of 8-N-1 style with no flow
            // control, and the same custom bootloader placement and size as the parse settings.
            ds30Settings.AcceptedDeviceNames = DeviceName;
            ds30Settings.PortName = Port;
            ds30Settings.BaudRate = BaudRate;
            ds30Settings.WriteFlash = true;
            ds30Settings.CustomBl = false;
            ds30Settings.CustomBlPlacementP = 7;
            ds30Settings.CustomBlSizeP = 7;
            ds30Settings.StopBits = System.IO.Ports.StopBits.One;
            ds30Settings.FlowControl = System.IO.Ports.Handshake.None;
            ds30Settings.Parity = System.IO.Ports.Parity.None;
        }
        //Add delay to command
        private void WriteDataWithDelay(byte[] _data)
        {
            // Waits 100 ms after each write, so a run of frames from the test routines is spaced
            // out rather than sent back to back.
            ThisKit.HID.Write(_data);
            System.Threading.Thread.Sleep(100);
        }
        /// <summary>
        /// Writes one frame with byte 1 = 0x06 and bytes 2–4 = 0x20. This is the same frame
        /// btnTestDisplay_Click starts and ends with. It needs ThisKit.HID to be open.
        /// </summary>
        private void BlankDisplay()
        {
            var outputData = new byte[ThisKit.HID.Capabilities.OutputReportByteLength];
            for (int i = 0; i < ThisKit.HID.Capabilities.OutputReportByteLength; i++)
            {
                outputData[i] = 0;
            }
            outputData[1] = 0x06;
            outputData[2] = 0x20;
            outputData[3] = 0x20;
            outputData[4] = 0x20;
            WriteDataWithDelay(outputData);
        }
        /// <summary>
        /// Blanks the display, then sends one frame for each value 0–255 in byte 2 and prints each
        /// value to the console as it is sent. With the 1 s sleep plus the 100 ms write delay, the
        /// 256 frames take about 282 s, and the UI thread is blocked the whole time.
        /// </summary>
        private void DisplayCharTest()
        {
            var outputData = new byte[ThisKit.HID.Capabilities.OutputReportByteLength];
            for (int i = 0; i < ThisKit.HID.Capabilities.OutputReportByteLength; i++)
            {
                outputData[i] = 0;
            }
            outputData[1] = 0x06;
            outputData[2] = 0x20;
            outputData[3] = 0x20;
            outputData[4] = 0x20;
            WriteDataWithDelay(outputData);

            for (int i = 0; i <= 255; i++)
            {
                outputData[2] = (byte)i;
                Console.WriteLine(i.ToString());
                System.Threading.Thread.Sleep(1000);
                WriteDataWithDelay(outputData);
            }
        }
        /// <summary>
        /// Runs a blocking display, LED and rumble test shaped by the wheel's capabilities, then
        /// writes the blank frame. Rumble writes index 15, so the output report must be at least 16
        /// bytes long.
        /// </summary>
        private void btnTestDisplay_Click(object sender, EventArgs e)
        {
            if (ThisKit.HID != null)
            {
                // Final pause before blanking. With LEDs it is cut from 1000 ms to 600 ms.
                int timeOut = 1000;
                var outputData = new byte[ThisKit.HID.Capabilities.OutputReportByteLength];
                for (int i = 0; i < ThisKit.HID.Capabilities.OutputReportByteLength; i++)
                {
                    outputData[i] = 0;
                }
                outputData[1] = 0x06;
                outputData[2] = 0x20;
                outputData[3] = 0x20;
                outputData[4] = 0x20;
                WriteDataWithDelay(outputData);
                if (ThisWheel.Display != DisplayType.None)
                {
                    // ID 9 has its own sequence: bytes 2 and 4 stay fixed while byte 3 steps
                    // through eight values. Then byte 3 alternates between 0x00 and 0x7F five
                    // times.
                    if (ThisWheel.ID == 9)
                    {
                        outputData[2] = 0x39;
                        outputData[3] = 0x06;
                        outputData[4] = 0x0F;
                        WriteDataWithDelay(outputData);
                        outputData[3] = 0x5B;
                        WriteDataWithDelay(outputData);
                        outputData[3] = 0x4F;
                        WriteDataWithDelay(outputData);
                        outputData[3] = 0x66;
                        WriteDataWithDelay(outputData);
                        outputData[3] = 0x6D;
                        WriteDataWithDelay(outputData);
                        outputData[3] = 0x7D;
                        WriteDataWithDelay(outputData);
                        outputData[3] = 0x07;
                        WriteDataWithDelay(outputData);
                        outputData[3] = 0x7F;
                        WriteDataWithDelay(outputData);
                        for (int i = 0; i < 5; i++)
                        {
                            System.Threading.Thread.Sleep(100);
                            outputData[3] = 0x00;
                            WriteDataWithDelay(outputData);
                            System.Threading.Thread.Sleep(100);
                            outputData[3] = 0x7F;
                            WriteDataWithDelay(outputData);
                        }
                    }
                    else if (ThisWheel.Display == DisplayType.OLED1)
                    {
                        // For OLED1 and the other display types these bytes are only set in the
                        // frame. They are sent by the write after the LED and rumble bytes are
                        // added.
                        outputData[2] = 0x28;
                        outputData[3] = 0x31;
                        outputData[4] = 0x29;
                    }
                    else
                    {
                        outputData[2] = 0x5B;
                        outputData[3] = 0x31;
                        outputData[4] = 0x5D;
                    }
                }
                // Byte 5 enables the LED part of the frame, and bytes 14–15 carry the rumble value
                // 0xc8 (200).
                if (ThisWheel.Leds)
                {
                    outputData[5] = 0x01;
                }
                if (ThisWheel.Rumble)
                {
                    outputData[14] = 0xc8;
                    outputData[15] = 0xc8;
                }
                WriteDataWithDelay(outputData);
                // Each write sets one more byte from 6 to 13 while byte 3 steps from 0x32 to 0x38,
                // so the pattern builds up over eight frames. It then alternates byte 3 between
                // 0x20 and 0x38 five times. ID 9 takes part only if it has LEDs.
                if (ThisWheel.Leds || ((ThisWheel.Display != DisplayType.None) && ThisWheel.ID != 9))
                {
                    outputData[6] = 0x01;
                    WriteDataWithDelay(outputData);
                    outputData[7] = 0x01;
                    outputData[3] = 0x32;
                    WriteDataWithDelay(outputData);
                    outputData[8] = 0x01;
                    outputData[3] = 0x33;
                    WriteDataWithDelay(outputData);
                    outputData[9] = 0x01;
                    outputData[3] = 0x34;
                    WriteDataWithDelay(outputData);
                    outputData[10] = 0x01;
                    outputData[3] = 0x35;
                    WriteDataWithDelay(outputData);
                    outputData[11] = 0x01;
                    outputData[3] = 0x36;
                    WriteDataWithDelay(outputData);
                    outputData[12] = 0x01;
                    outputData[3] = 0x37;
                    WriteDataWithDelay(outputData);
                    outputData[13] = 0x01;
                    outputData[3] = 0x38;
                    WriteDataWithDelay(outputData);
                    for (int i = 0; i < 5; i++)
                    {
                        System.Threading.Thread.Sleep(100);
                        outputData[3] = 0x20;
                        WriteDataWithDelay(outputData);
                        System.Threading.Thread.Sleep(100);
                        outputData[3] = 0x38;
                        WriteDataWithDelay(outputData);
                    }
                }
                if (ThisWheel.Leds)
                {
                    timeOut = timeOut - 400;
                }

                System.Threading.Thread.Sleep(timeOut);
                for (int i = 0; i < ThisKit.HID.Capabilities.OutputReportByteLength; i++)
                {
                    outputData[i] = 0;
                }
                outputData[1] = 0x06;
                outputData[2] = 0x20;
                outputData[3] = 0x20;
                outputData[4] = 0x20;
                // The closing blank frame is written without the 100 ms delay, because nothing
                // follows it.
                ThisKit.HID.Write(outputData);
            }
        }
        /// <summary>
        /// Fills the passed Wheel in place from its ID and returns the same object. Image, name,
        /// display type, LEDs and rumble come from a fixed table. Kit firmware below fwvMinimum
        /// always gets the basic wheel.
        /// </summary>
        private Wheel GetWheelDetails(Wheel wheel)
        {
            // IDs 13 and 14, and any ID not listed, fall to the default case.
            if (ThisKit.Version >= fwvMinimum)
            {
                switch (wheel.ID)
                {
                    case 1:
                        wheel.Image = Resources.BMWV1;
                        wheel.Name = "BMW GT2 V1";
                        wheel.Display = DisplayType.SevenSegment;
                        wheel.Leds = true;
                        wheel.Rumble = true;
                        break;
                    case 2:
                        wheel.Image = Resources.FormulaCarbon;
                        wheel.Name = "Formula V1";
                        wheel.Display = DisplayType.SevenSegment;
                        wheel.Leds = true;
                        wheel.Rumble = true;
                        break;
                    case 3:
                        wheel.Image = Resources.Porsche918;
                        wheel.Name = "Porsche 918 RSR";
                        wheel.Display = DisplayType.SevenSegment;
                        wheel.Leds = true;
                        wheel.Rumble = true;
                        break;
                    case 4:
                        wheel.Image = Resources.UH;
                        wheel.Name = "ID 4";
                        wheel.Display = DisplayType.SevenSegment;
                        wheel.Leds = false;
                        wheel.Rumble = false;
                        break;
                    case 5:
                        wheel.Image = Resources.UH;
                        wheel.Name = "ID 5";
                        wheel.Display = DisplayType.SevenSegment;
                        wheel.Leds = false;
                        wheel.Rumble = false;
                        break;
                    case 6:
                        wheel.Image = Resources.UH;
                        wheel.Name = "Universal Hub V1";
                        wheel.Display = DisplayType.SevenSegment;
                        wheel.Leds = false;
                        wheel.Rumble = false;
                        break;
                    case 7:
                        wheel.Image = Resources.CSLP1;
                        wheel.Name = "CSL P1 Wheel";
                        wheel.Display = DisplayType.SevenSegment;
                        wheel.Leds = true;
                        wheel.Rumble = false;
                        break;
                    case 8:

                        wheel.Image = Resources.CSLP1;
                        wheel.Name = "CSL P1 Wheel";
                        wheel.Display = DisplayType.SevenSegment;
                        wheel.Leds = true;
                        wheel.Rumble = false;
                        break;
                    case 9:
                        wheel.Image = Resources.MCLV2;
                        wheel.Name = "McLaren GT3 V1";
                        wheel.Display = DisplayType.OLED2;
                        wheel.Leds = false;
                        wheel.Rumble = false;
                        break;
                    case 10:
                        wheel.Image = Resources.FormulaV2;
                        wheel.Name = "Formula V2";
                        wheel.Display = DisplayType.OLED1;
                        wheel.Leds = true;
                        wheel.Rumble = true;
                        // Only ID 10 has a marker layout, for buttons 0–15, in pb_Wheel
                        // coordinates. Other wheels keep whatever ButtonMap held, which after
                        // ResetButtons is the default position.
                        ButtonMap[0] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(295, 210) };
                        ButtonMap[1] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(84, 210) };
                        ButtonMap[2] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(156, 115) };
                        ButtonMap[3] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(50, 108) };
                        ButtonMap[4] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(75, 103) };
                        ButtonMap[5] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(101, 100) };
                        ButtonMap[6] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(278, 100) };
                        ButtonMap[7] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(304, 103) };
                        ButtonMap[8] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(330, 108) };
                        ButtonMap[9] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(128, 155) };
                        ButtonMap[10] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(251, 155) };
                        ButtonMap[11] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(167, 234) };
                        ButtonMap[12] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(190, 216) };
                        ButtonMap[13] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(213, 234) };
                        ButtonMap[14] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(100, 177) };
                        ButtonMap[15] = new Button() { _Type = BType.button, _Loc = new System.Drawing.Point(279, 177) };
                        break;
                    case 11:
                        wheel.Image = Resources.MCLV2;
                        wheel.Name = "McLaren GT3 V2";
                        wheel.Display = DisplayType.OLED1;
                        wheel.Leds = false;
                        wheel.Rumble = false;
                        break;
                    case 12:
                        wheel.Image = Resources.PodiumHub;
                        wheel.Name = "Podium Hub";
                        wheel.Display = DisplayType.OLED2;
                        wheel.Leds = false;
                        wheel.Rumble = false;
                        break;
                    case 15:
                        wheel.Image = Resources.BMWM4;
                        wheel.Name = "BMW M4 GT3";
                        wheel.Display = DisplayType.OLED2;
                        wheel.Leds = false;
                        wheel.Rumble = false;
                        break;
                    case 16:
                        wheel.Image = Resources.GT7;
                        wheel.Name = "CSL GT7";
                        wheel.Display = DisplayType.OLED1;
                        wheel.Leds = true;
                        wheel.Rumble = false;
                        break;
                    case 17:
                        wheel.Image = Resources.CSLHub;
                        wheel.Name = "CSL Hub";
                        wheel.Display = DisplayType.OLED2;
                        wheel.Leds = false;
                        wheel.Rumble = false;
                        break;
                    case 18:
                        wheel.Image = Resources.WRC;
                        wheel.Name = "CSL WRC V1";
                        wheel.Display = DisplayType.OLED2;
                        wheel.Leds = true;
                        wheel.Rumble = false;
                        break;
                    case 19:
                        wheel.Image = Resources.BMWV2;
                        wheel.Name = "BMW GT2 V2";
                        wheel.Display = DisplayType.SevenSegment;
                        wheel.Leds = true;
                        wheel.Rumble = false;
                        break;
                    case 20:
                        wheel.Image = Resources.RS;
                        wheel.Name = "RS Wheel";
                        wheel.Display = DisplayType.SevenSegment;
                        wheel.Leds = true;
                        wheel.Rumble = false;
                        break;
                    case 21:
                        wheel.Image = Resources.UH;
                        wheel.Name = "Universal Hub V2";
                        wheel.Display = DisplayType.SevenSegment;
                        wheel.Leds = false;
                        wheel.Rumble = false;
                        break;
                    case 22:
                        wheel.Image = Resources.EsportsV2;
                        wheel.Name = "F1 E-Sports V2";
                        wheel.Display = DisplayType.SevenSegment;
                        wheel.Leds = true;
                        wheel.Rumble = true;
                        break;
                    case 23:
                        wheel.Image = Resources.WRC;
                        wheel.Name = "CSL WRC V2";
                        wheel.Display = DisplayType.SevenSegment;
                        wheel.Leds = true;
                        wheel.Rumble = false;
                        break;
                    // ID 0 (no wheel) lands here. The image depends on whether the kit is in the
                    // bootloader.
                    default:
                        if (ThisKit.Status == _Connection_Status.In_Bootloader)
                        {
                            wheel.Image = Resources.BootloaderMode;
                            wheel.Name = "In Bootloader mode";
                            wheel.Display = DisplayType.None;
                            wheel.Leds = false;
                            wheel.Rumble = false;
                        }
                        else
                        {
                            wheel.Image = Resources.SELNEZO_NoWheel;
                            wheel.Name = "";
                            wheel.Display = DisplayType.None;
                            wheel.Leds = false;
                            wheel.Rumble = false;
                        }
                        break;
                }
            }
            else
            {
                // Old firmware cannot identify wheels, so a generic image is shown with no
                // display, LEDs or rumble.
                wheel.Image = Resources.BasicWheel;
                wheel.Name = "";
                wheel.Display = DisplayType.None;
                wheel.Leds = false;
                wheel.Rumble = false;
            }
            return wheel;
        }
    }
}
