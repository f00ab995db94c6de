using System;
using System.Drawing;
using System.Windows.Forms;

namespace MivoVel
{
    partial class Main
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnFlash = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.softVersion = new System.Windows.Forms.Label();
            this.lblSMKitVersion = new System.Windows.Forms.Label();
            this.lblFanatecWheel = new System.Windows.Forms.Label();
            this.lblWheelFirmware = new System.Windows.Forms.Label();
            this.btnDebugMode = new System.Windows.Forms.Button();
            this.btnFirmwareShow = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.btnTestDisplay = new System.Windows.Forms.Button();
            this.btnCloseFirmware = new System.Windows.Forms.Button();
            this.pb_but19 = new System.Windows.Forms.PictureBox();
            this.pb_but18 = new System.Windows.Forms.PictureBox();
            this.pb_but17 = new System.Windows.Forms.PictureBox();
            this.pb_but16 = new System.Windows.Forms.PictureBox();
            this.pb_but15 = new System.Windows.Forms.PictureBox();
            this.pb_but14 = new System.Windows.Forms.PictureBox();
            this.pb_but13 = new System.Windows.Forms.PictureBox();
            this.pb_but12 = new System.Windows.Forms.PictureBox();
            this.pb_but11 = new System.Windows.Forms.PictureBox();
            this.pb_but10 = new System.Windows.Forms.PictureBox();
            this.pb_but9 = new System.Windows.Forms.PictureBox();
            this.pb_but8 = new System.Windows.Forms.PictureBox();
            this.pb_but7 = new System.Windows.Forms.PictureBox();
            this.pb_but6 = new System.Windows.Forms.PictureBox();
            this.pb_but5 = new System.Windows.Forms.PictureBox();
            this.pb_but4 = new System.Windows.Forms.PictureBox();
            this.pb_but3 = new System.Windows.Forms.PictureBox();
            this.pb_but2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pb_but1 = new System.Windows.Forms.PictureBox();
            this.pb_Wheel = new System.Windows.Forms.PictureBox();
            this.btnBootloader = new System.Windows.Forms.Button();
            this.pb_hat1 = new System.Windows.Forms.PictureBox();
            this.pb_hat4 = new System.Windows.Forms.PictureBox();
            this.pb_hat2 = new System.Windows.Forms.PictureBox();
            this.pb_hat3 = new System.Windows.Forms.PictureBox();
            this.FirmwareFiles = new System.Windows.Forms.ComboBox();
            this.lblButtons = new System.Windows.Forms.Label();
            this.cbButtonTest = new System.Windows.Forms.CheckBox();
            this.lblFirmwareUpdate = new System.Windows.Forms.Label();
            this.btnDisplayChars = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.txtMainInfo = new System.Windows.Forms.TextBox();
            this.BtnInstructions = new System.Windows.Forms.Button();
            this.btnChangeLog = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Wheel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_hat1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_hat4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_hat2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_hat3)).BeginInit();
            this.SuspendLayout();
            // 
            // txtInfo
            // 
            this.txtInfo.Location = new System.Drawing.Point(447, 95);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new System.Drawing.Size(309, 391);
            this.txtInfo.TabIndex = 0;
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(287, 47);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(45, 37);
            this.btnReset.TabIndex = 2;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnFlash
            // 
            this.btnFlash.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFlash.Location = new System.Drawing.Point(672, 30);
            this.btnFlash.Name = "btnFlash";
            this.btnFlash.Size = new System.Drawing.Size(83, 37);
            this.btnFlash.TabIndex = 4;
            this.btnFlash.Text = "Flash Firmware";
            this.btnFlash.UseVisualStyleBackColor = true;
            this.btnFlash.Click += new System.EventHandler(this.btnFlash_Click);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(447, 71);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(308, 23);
            this.progressBar.TabIndex = 5;
            // 
            // softVersion
            // 
            this.softVersion.AutoSize = true;
            this.softVersion.Location = new System.Drawing.Point(122, 588);
            this.softVersion.Name = "softVersion";
            this.softVersion.Size = new System.Drawing.Size(49, 13);
            this.softVersion.TabIndex = 9;
            this.softVersion.Text = "Software";
            // 
            // lblSMKitVersion
            // 
            this.lblSMKitVersion.AutoSize = true;
            this.lblSMKitVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSMKitVersion.Location = new System.Drawing.Point(14, 9);
            this.lblSMKitVersion.Name = "lblSMKitVersion";
            this.lblSMKitVersion.Size = new System.Drawing.Size(120, 13);
            this.lblSMKitVersion.TabIndex = 10;
            this.lblSMKitVersion.Text = "SELNEZO Conversion Kit";
            // 
            // lblFanatecWheel
            // 
            this.lblFanatecWheel.AutoSize = true;
            this.lblFanatecWheel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFanatecWheel.Location = new System.Drawing.Point(14, 31);
            this.lblFanatecWheel.Name = "lblFanatecWheel";
            this.lblFanatecWheel.Size = new System.Drawing.Size(43, 13);
            this.lblFanatecWheel.TabIndex = 12;
            this.lblFanatecWheel.Text = "Wheel";
            // 
            // lblWheelFirmware
            // 
            this.lblWheelFirmware.AutoSize = true;
            this.lblWheelFirmware.Location = new System.Drawing.Point(14, 54);
            this.lblWheelFirmware.Name = "lblWheelFirmware";
            this.lblWheelFirmware.Size = new System.Drawing.Size(83, 13);
            this.lblWheelFirmware.TabIndex = 13;
            this.lblWheelFirmware.Text = "Wheel Firmware";
            // 
            // btnDebugMode
            // 
            this.btnDebugMode.Location = new System.Drawing.Point(591, 492);
            this.btnDebugMode.Name = "btnDebugMode";
            this.btnDebugMode.Size = new System.Drawing.Size(75, 37);
            this.btnDebugMode.TabIndex = 14;
            this.btnDebugMode.Text = "Turn Debug ON";
            this.btnDebugMode.UseVisualStyleBackColor = true;
            this.btnDebugMode.Click += new System.EventHandler(this.btnDebugMode_Click);
            // 
            // btnFirmwareShow
            // 
            this.btnFirmwareShow.Location = new System.Drawing.Point(268, 4);
            this.btnFirmwareShow.Name = "btnFirmwareShow";
            this.btnFirmwareShow.Size = new System.Drawing.Size(145, 23);
            this.btnFirmwareShow.TabIndex = 17;
            this.btnFirmwareShow.Text = "Kit Firmware Update >>>";
            this.btnFirmwareShow.UseVisualStyleBackColor = true;
            this.btnFirmwareShow.Click += new System.EventHandler(this.btnFirmwareShow_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // btnTestDisplay
            // 
            this.btnTestDisplay.Location = new System.Drawing.Point(338, 47);
            this.btnTestDisplay.Name = "btnTestDisplay";
            this.btnTestDisplay.Size = new System.Drawing.Size(75, 37);
            this.btnTestDisplay.TabIndex = 18;
            this.btnTestDisplay.Text = "Test Wheel";
            this.btnTestDisplay.UseVisualStyleBackColor = true;
            this.btnTestDisplay.Click += new System.EventHandler(this.btnTestDisplay_Click);
            // 
            // btnCloseFirmware
            // 
            this.btnCloseFirmware.Location = new System.Drawing.Point(447, 4);
            this.btnCloseFirmware.Name = "btnCloseFirmware";
            this.btnCloseFirmware.Size = new System.Drawing.Size(118, 23);
            this.btnCloseFirmware.TabIndex = 21;
            this.btnCloseFirmware.Text = "<<< Close Firmware";
            this.btnCloseFirmware.UseVisualStyleBackColor = true;
            this.btnCloseFirmware.Click += new System.EventHandler(this.btnCloseFirmware_Click);
            // 
            // pb_but19
            // 
            this.pb_but19.BackColor = System.Drawing.Color.Transparent;
            this.pb_but19.Location = new System.Drawing.Point(378, 98);
            this.pb_but19.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but19.Name = "pb_but19";
            this.pb_but19.Size = new System.Drawing.Size(20, 20);
            this.pb_but19.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but19.TabIndex = 43;
            this.pb_but19.TabStop = false;
            // 
            // pb_but18
            // 
            this.pb_but18.BackColor = System.Drawing.Color.Transparent;
            this.pb_but18.Location = new System.Drawing.Point(358, 98);
            this.pb_but18.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but18.Name = "pb_but18";
            this.pb_but18.Size = new System.Drawing.Size(20, 20);
            this.pb_but18.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but18.TabIndex = 42;
            this.pb_but18.TabStop = false;
            // 
            // pb_but17
            // 
            this.pb_but17.BackColor = System.Drawing.Color.Transparent;
            this.pb_but17.Location = new System.Drawing.Point(338, 98);
            this.pb_but17.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but17.Name = "pb_but17";
            this.pb_but17.Size = new System.Drawing.Size(20, 20);
            this.pb_but17.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but17.TabIndex = 41;
            this.pb_but17.TabStop = false;
            // 
            // pb_but16
            // 
            this.pb_but16.BackColor = System.Drawing.Color.Transparent;
            this.pb_but16.Location = new System.Drawing.Point(318, 98);
            this.pb_but16.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but16.Name = "pb_but16";
            this.pb_but16.Size = new System.Drawing.Size(20, 20);
            this.pb_but16.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but16.TabIndex = 40;
            this.pb_but16.TabStop = false;
            // 
            // pb_but15
            // 
            this.pb_but15.BackColor = System.Drawing.Color.Transparent;
            this.pb_but15.Location = new System.Drawing.Point(298, 98);
            this.pb_but15.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but15.Name = "pb_but15";
            this.pb_but15.Size = new System.Drawing.Size(20, 20);
            this.pb_but15.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but15.TabIndex = 39;
            this.pb_but15.TabStop = false;
            // 
            // pb_but14
            // 
            this.pb_but14.BackColor = System.Drawing.Color.Transparent;
            this.pb_but14.Location = new System.Drawing.Point(278, 98);
            this.pb_but14.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but14.Name = "pb_but14";
            this.pb_but14.Size = new System.Drawing.Size(20, 20);
            this.pb_but14.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but14.TabIndex = 38;
            this.pb_but14.TabStop = false;
            // 
            // pb_but13
            // 
            this.pb_but13.BackColor = System.Drawing.Color.Transparent;
            this.pb_but13.Location = new System.Drawing.Point(258, 98);
            this.pb_but13.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but13.Name = "pb_but13";
            this.pb_but13.Size = new System.Drawing.Size(20, 20);
            this.pb_but13.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but13.TabIndex = 37;
            this.pb_but13.TabStop = false;
            // 
            // pb_but12
            // 
            this.pb_but12.BackColor = System.Drawing.Color.Transparent;
            this.pb_but12.Location = new System.Drawing.Point(238, 98);
            this.pb_but12.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but12.Name = "pb_but12";
            this.pb_but12.Size = new System.Drawing.Size(20, 20);
            this.pb_but12.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but12.TabIndex = 36;
            this.pb_but12.TabStop = false;
            // 
            // pb_but11
            // 
            this.pb_but11.BackColor = System.Drawing.Color.Transparent;
            this.pb_but11.Location = new System.Drawing.Point(218, 98);
            this.pb_but11.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but11.Name = "pb_but11";
            this.pb_but11.Size = new System.Drawing.Size(20, 20);
            this.pb_but11.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but11.TabIndex = 35;
            this.pb_but11.TabStop = false;
            // 
            // pb_but10
            // 
            this.pb_but10.BackColor = System.Drawing.Color.Transparent;
            this.pb_but10.Location = new System.Drawing.Point(198, 98);
            this.pb_but10.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but10.Name = "pb_but10";
            this.pb_but10.Size = new System.Drawing.Size(20, 20);
            this.pb_but10.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but10.TabIndex = 34;
            this.pb_but10.TabStop = false;
            // 
            // pb_but9
            // 
            this.pb_but9.BackColor = System.Drawing.Color.Transparent;
            this.pb_but9.Location = new System.Drawing.Point(178, 98);
            this.pb_but9.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but9.Name = "pb_but9";
            this.pb_but9.Size = new System.Drawing.Size(20, 20);
            this.pb_but9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but9.TabIndex = 33;
            this.pb_but9.TabStop = false;
            // 
            // pb_but8
            // 
            this.pb_but8.BackColor = System.Drawing.Color.Transparent;
            this.pb_but8.Location = new System.Drawing.Point(158, 98);
            this.pb_but8.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but8.Name = "pb_but8";
            this.pb_but8.Size = new System.Drawing.Size(20, 20);
            this.pb_but8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but8.TabIndex = 32;
            this.pb_but8.TabStop = false;
            // 
            // pb_but7
            // 
            this.pb_but7.BackColor = System.Drawing.Color.Transparent;
            this.pb_but7.Location = new System.Drawing.Point(138, 98);
            this.pb_but7.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but7.Name = "pb_but7";
            this.pb_but7.Size = new System.Drawing.Size(20, 20);
            this.pb_but7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but7.TabIndex = 31;
            this.pb_but7.TabStop = false;
            // 
            // pb_but6
            // 
            this.pb_but6.BackColor = System.Drawing.Color.Transparent;
            this.pb_but6.Location = new System.Drawing.Point(117, 98);
            this.pb_but6.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but6.Name = "pb_but6";
            this.pb_but6.Size = new System.Drawing.Size(20, 20);
            this.pb_but6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but6.TabIndex = 30;
            this.pb_but6.TabStop = false;
            // 
            // pb_but5
            // 
            this.pb_but5.BackColor = System.Drawing.Color.Transparent;
            this.pb_but5.Location = new System.Drawing.Point(97, 98);
            this.pb_but5.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but5.Name = "pb_but5";
            this.pb_but5.Size = new System.Drawing.Size(20, 20);
            this.pb_but5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but5.TabIndex = 29;
            this.pb_but5.TabStop = false;
            // 
            // pb_but4
            // 
            this.pb_but4.BackColor = System.Drawing.Color.Transparent;
            this.pb_but4.Location = new System.Drawing.Point(77, 98);
            this.pb_but4.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but4.Name = "pb_but4";
            this.pb_but4.Size = new System.Drawing.Size(20, 20);
            this.pb_but4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but4.TabIndex = 28;
            this.pb_but4.TabStop = false;
            // 
            // pb_but3
            // 
            this.pb_but3.BackColor = System.Drawing.Color.Transparent;
            this.pb_but3.Location = new System.Drawing.Point(57, 98);
            this.pb_but3.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but3.Name = "pb_but3";
            this.pb_but3.Size = new System.Drawing.Size(20, 20);
            this.pb_but3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but3.TabIndex = 27;
            this.pb_but3.TabStop = false;
            // 
            // pb_but2
            // 
            this.pb_but2.BackColor = System.Drawing.Color.Transparent;
            this.pb_but2.Location = new System.Drawing.Point(37, 98);
            this.pb_but2.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but2.Name = "pb_but2";
            this.pb_but2.Size = new System.Drawing.Size(20, 20);
            this.pb_but2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but2.TabIndex = 26;
            this.pb_but2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.ErrorImage = null;
            this.pictureBox1.Image = global::MivoVel.Properties.Resources.SELNEZO_CMYK_Logo;
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(7, 561);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(119, 38);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 25;
            this.pictureBox1.TabStop = false;
            // 
            // pb_but1
            // 
            this.pb_but1.BackColor = System.Drawing.Color.Transparent;
            this.pb_but1.Location = new System.Drawing.Point(17, 98);
            this.pb_but1.Margin = new System.Windows.Forms.Padding(0);
            this.pb_but1.Name = "pb_but1";
            this.pb_but1.Size = new System.Drawing.Size(20, 20);
            this.pb_but1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_but1.TabIndex = 20;
            this.pb_but1.TabStop = false;
            // 
            // pb_Wheel
            // 
            this.pb_Wheel.BackColor = System.Drawing.Color.Transparent;
            this.pb_Wheel.Location = new System.Drawing.Point(13, 94);
            this.pb_Wheel.Name = "pb_Wheel";
            this.pb_Wheel.Size = new System.Drawing.Size(400, 390);
            this.pb_Wheel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_Wheel.TabIndex = 16;
            this.pb_Wheel.TabStop = false;
            // 
            // btnBootloader
            // 
            this.btnBootloader.Location = new System.Drawing.Point(680, 492);
            this.btnBootloader.Name = "btnBootloader";
            this.btnBootloader.Size = new System.Drawing.Size(75, 37);
            this.btnBootloader.TabIndex = 44;
            this.btnBootloader.Text = "Bootloader";
            this.btnBootloader.UseVisualStyleBackColor = true;
            this.btnBootloader.Click += new System.EventHandler(this.btnBootloader_Click);
            // 
            // pb_hat1
            // 
            this.pb_hat1.BackColor = System.Drawing.Color.Transparent;
            this.pb_hat1.Location = new System.Drawing.Point(17, 125);
            this.pb_hat1.Margin = new System.Windows.Forms.Padding(0);
            this.pb_hat1.Name = "pb_hat1";
            this.pb_hat1.Size = new System.Drawing.Size(55, 53);
            this.pb_hat1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_hat1.TabIndex = 45;
            this.pb_hat1.TabStop = false;
            // 
            // pb_hat4
            // 
            this.pb_hat4.BackColor = System.Drawing.Color.Transparent;
            this.pb_hat4.Location = new System.Drawing.Point(181, 125);
            this.pb_hat4.Margin = new System.Windows.Forms.Padding(0);
            this.pb_hat4.Name = "pb_hat4";
            this.pb_hat4.Size = new System.Drawing.Size(55, 53);
            this.pb_hat4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_hat4.TabIndex = 46;
            this.pb_hat4.TabStop = false;
            // 
            // pb_hat2
            // 
            this.pb_hat2.BackColor = System.Drawing.Color.Transparent;
            this.pb_hat2.Location = new System.Drawing.Point(72, 125);
            this.pb_hat2.Margin = new System.Windows.Forms.Padding(0);
            this.pb_hat2.Name = "pb_hat2";
            this.pb_hat2.Size = new System.Drawing.Size(55, 53);
            this.pb_hat2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_hat2.TabIndex = 47;
            this.pb_hat2.TabStop = false;
            // 
            // pb_hat3
            // 
            this.pb_hat3.BackColor = System.Drawing.Color.Transparent;
            this.pb_hat3.Location = new System.Drawing.Point(127, 125);
            this.pb_hat3.Margin = new System.Windows.Forms.Padding(0);
            this.pb_hat3.Name = "pb_hat3";
            this.pb_hat3.Size = new System.Drawing.Size(55, 53);
            this.pb_hat3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_hat3.TabIndex = 48;
            this.pb_hat3.TabStop = false;
            // 
            // FirmwareFiles
            // 
            this.FirmwareFiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FirmwareFiles.FormattingEnabled = true;
            this.FirmwareFiles.Location = new System.Drawing.Point(447, 30);
            this.FirmwareFiles.Name = "FirmwareFiles";
            this.FirmwareFiles.Size = new System.Drawing.Size(219, 24);
            this.FirmwareFiles.TabIndex = 49;
            // 
            // lblButtons
            // 
            this.lblButtons.AutoSize = true;
            this.lblButtons.Location = new System.Drawing.Point(14, 85);
            this.lblButtons.Name = "lblButtons";
            this.lblButtons.Size = new System.Drawing.Size(35, 13);
            this.lblButtons.TabIndex = 51;
            this.lblButtons.Text = "label1";
            // 
            // cbButtonTest
            // 
            this.cbButtonTest.AutoSize = true;
            this.cbButtonTest.Location = new System.Drawing.Point(291, 94);
            this.cbButtonTest.Name = "cbButtonTest";
            this.cbButtonTest.Size = new System.Drawing.Size(122, 17);
            this.cbButtonTest.TabIndex = 52;
            this.cbButtonTest.Text = "Button testing (Beta)";
            this.cbButtonTest.UseVisualStyleBackColor = true;
            // 
            // lblFirmwareUpdate
            // 
            this.lblFirmwareUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFirmwareUpdate.ForeColor = System.Drawing.Color.OrangeRed;
            this.lblFirmwareUpdate.Location = new System.Drawing.Point(178, 26);
            this.lblFirmwareUpdate.Name = "lblFirmwareUpdate";
            this.lblFirmwareUpdate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblFirmwareUpdate.Size = new System.Drawing.Size(235, 18);
            this.lblFirmwareUpdate.TabIndex = 53;
            this.lblFirmwareUpdate.Text = "label1";
            // 
            // btnDisplayChars
            // 
            this.btnDisplayChars.Location = new System.Drawing.Point(650, 535);
            this.btnDisplayChars.Name = "btnDisplayChars";
            this.btnDisplayChars.Size = new System.Drawing.Size(105, 23);
            this.btnDisplayChars.TabIndex = 54;
            this.btnDisplayChars.Text = "Find Disp Chars";
            this.btnDisplayChars.UseVisualStyleBackColor = true;
            this.btnDisplayChars.Click += new System.EventHandler(this.btnDisplayChars_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(229, 47);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(52, 37);
            this.btnRefresh.TabIndex = 55;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // txtMainInfo
            // 
            this.txtMainInfo.BackColor = System.Drawing.SystemColors.Control;
            this.txtMainInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMainInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMainInfo.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.txtMainInfo.Location = new System.Drawing.Point(12, 484);
            this.txtMainInfo.Multiline = true;
            this.txtMainInfo.Name = "txtMainInfo";
            this.txtMainInfo.Size = new System.Drawing.Size(401, 71);
            this.txtMainInfo.TabIndex = 56;
            this.txtMainInfo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // BtnInstructions
            // 
            this.BtnInstructions.Location = new System.Drawing.Point(338, 561);
            this.BtnInstructions.Name = "BtnInstructions";
            this.BtnInstructions.Size = new System.Drawing.Size(75, 40);
            this.BtnInstructions.TabIndex = 57;
            this.BtnInstructions.Text = "Instructions";
            this.BtnInstructions.UseVisualStyleBackColor = true;
            this.BtnInstructions.Click += new System.EventHandler(this.BtnInstructions_Click);
            // 
            // btnChangeLog
            // 
            this.btnChangeLog.Location = new System.Drawing.Point(672, 4);
            this.btnChangeLog.Name = "btnChangeLog";
            this.btnChangeLog.Size = new System.Drawing.Size(83, 23);
            this.btnChangeLog.TabIndex = 58;
            this.btnChangeLog.Text = "Change Log";
            this.btnChangeLog.UseVisualStyleBackColor = true;
            this.btnChangeLog.Click += new System.EventHandler(this.btnChangeLog_Click);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(773, 611);
            this.Controls.Add(this.btnChangeLog);
            this.Controls.Add(this.BtnInstructions);
            this.Controls.Add(this.txtMainInfo);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnDisplayChars);
            this.Controls.Add(this.lblFirmwareUpdate);
            this.Controls.Add(this.cbButtonTest);
            this.Controls.Add(this.lblButtons);
            this.Controls.Add(this.FirmwareFiles);
            this.Controls.Add(this.pb_hat3);
            this.Controls.Add(this.pb_hat2);
            this.Controls.Add(this.pb_hat4);
            this.Controls.Add(this.pb_hat1);
            this.Controls.Add(this.btnBootloader);
            this.Controls.Add(this.pb_but19);
            this.Controls.Add(this.pb_but18);
            this.Controls.Add(this.pb_but17);
            this.Controls.Add(this.pb_but16);
            this.Controls.Add(this.pb_but15);
            this.Controls.Add(this.pb_but14);
            this.Controls.Add(this.pb_but13);
            this.Controls.Add(this.pb_but12);
            this.Controls.Add(this.pb_but11);
            this.Controls.Add(this.pb_but10);
            this.Controls.Add(this.pb_but9);
            this.Controls.Add(this.pb_but8);
            this.Controls.Add(this.pb_but7);
            this.Controls.Add(this.pb_but6);
            this.Controls.Add(this.pb_but5);
            this.Controls.Add(this.pb_but4);
            this.Controls.Add(this.pb_but3);
            this.Controls.Add(this.pb_but2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnCloseFirmware);
            this.Controls.Add(this.pb_but1);
            this.Controls.Add(this.btnTestDisplay);
            this.Controls.Add(this.btnFirmwareShow);
            this.Controls.Add(this.pb_Wheel);
            this.Controls.Add(this.btnDebugMode);
            this.Controls.Add(this.lblWheelFirmware);
            this.Controls.Add(this.lblFanatecWheel);
            this.Controls.Add(this.lblSMKitVersion);
            this.Controls.Add(this.softVersion);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnFlash);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.txtInfo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(793, 669);
            this.MinimumSize = new System.Drawing.Size(446, 644);
            this.Name = "Main";
            this.Text = "SELNEZO Conversion kit Tool";
            ((System.ComponentModel.ISupportInitialize)(this.pb_but19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_but1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Wheel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_hat1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_hat4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_hat2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_hat3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TextBox txtInfo;
        private System.Windows.Forms.Button btnReset;
       
        private System.Windows.Forms.Button btnFlash;
        private ProgressBar progressBar;
        private Label softVersion;
        private Label lblSMKitVersion;
        private Label lblFanatecWheel;
        private Label lblWheelFirmware;
        private System.Windows.Forms.Button btnDebugMode;
        private PictureBox pb_Wheel;
        private System.Windows.Forms.Button btnFirmwareShow;
        private Timer timer1;
        private System.Windows.Forms.Button btnTestDisplay;
        private PictureBox pb_but1;
        private System.Windows.Forms.Button btnCloseFirmware;
        private PictureBox pictureBox1;
        private PictureBox pb_but2;
        private PictureBox pb_but3;
        private PictureBox pb_but4;
        private PictureBox pb_but5;
        private PictureBox pb_but6;
        private PictureBox pb_but7;
        private PictureBox pb_but8;
        private PictureBox pb_but9;
        private PictureBox pb_but10;
        private PictureBox pb_but11;
        private PictureBox pb_but12;
        private PictureBox pb_but13;
        private PictureBox pb_but14;
        private PictureBox pb_but15;
        private PictureBox pb_but16;
        private PictureBox pb_but17;
        private PictureBox pb_but18;
        private PictureBox pb_but19;
        private System.Windows.Forms.Button btnBootloader;
        private PictureBox pb_hat1;
        private PictureBox pb_hat4;
        private PictureBox pb_hat2;
        private PictureBox pb_hat3;
        private ComboBox FirmwareFiles;
        private Label lblButtons;
        private CheckBox cbButtonTest;
        private Label lblFirmwareUpdate;
        private System.Windows.Forms.Button btnDisplayChars;
        private System.Windows.Forms.Button btnRefresh;
        private TextBox txtMainInfo;
        private System.Windows.Forms.Button BtnInstructions;
        private System.Windows.Forms.Button btnChangeLog;
    }
}
