using System.Diagnostics;
using System.Runtime.InteropServices;

namespace wp
{
    public class Form1 : Form
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        private readonly System.Windows.Forms.Timer antiIdleTimer = new();
        private readonly System.Windows.Forms.ContextMenuStrip trayContextMenu = new();
        private readonly ToolStripMenuItem restoreMenuItem = new("Obnovit");
        private readonly ToolStripMenuItem exitMenuItem = new("Ukončit");

        private bool isRunning;
        private Label titleLabel = null!;
        private Label statusLabel = null!;
        private Label copyrightLabel = null!;
        private Button startButton = null!;
        private Button minimizeButton = null!;
        private Button infoButton = null!;
        private Button siteButton = null!;
        private NotifyIcon notifyIcon = null!;

        private System.ComponentModel.IContainer components = null;

        public Form1()
        {
            InitializeComponent();
            Text = "AntiLogOut od Northwind.example";
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.FromArgb(12, 12, 16);
            ForeColor = Color.White;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(360, 220);
            MaximumSize = new System.Drawing.Size(360, 220);
            Icon = SystemIcons.Shield;

            antiIdleTimer.Interval = 60000;
            antiIdleTimer.Tick += AntiIdleTimer_Tick;

            notifyIcon.Text = "AntiLogOut od Northwind.example";
            notifyIcon.Visible = false;
            notifyIcon.BalloonTipTitle = "AntiLogOut od Northwind.example";
            notifyIcon.BalloonTipText = "Aplikace běží v liště.";
            notifyIcon.Icon = SystemIcons.Shield;
            notifyIcon.Click += NotifyIcon_Click;

            restoreMenuItem.Click += RestoreMenuItem_Click;
            exitMenuItem.Click += ExitMenuItem_Click;
            trayContextMenu.Items.AddRange(new ToolStripItem[] { restoreMenuItem, exitMenuItem });
            notifyIcon.ContextMenuStrip = trayContextMenu;

            statusLabel.Text = "AntiLogOut od Northwind.example";
            startButton.Text = "Spustit ochranu";
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            ToggleProtection();
        }

        private void ToggleProtection()
        {
            if (isRunning)
            {
                StopProtection();
            }
            else
            {
                StartProtection();
            }
        }

        private void StartProtection()
        {
            isRunning = true;
            startButton.Text = "Zastavit ochranu";
            statusLabel.Text = "Nyní jste chráněni před odhlášením";
            antiIdleTimer.Start();
            SendF15();
        }

        private void StopProtection()
        {
            isRunning = false;
            startButton.Text = "Spustit ochranu";
            statusLabel.Text = "Ochrana není aktivní";
            antiIdleTimer.Stop();
        }

        private void AntiIdleTimer_Tick(object sender, EventArgs e)
        {
            if (!isRunning) return;
            SendF15();
        }

        private void minimizeButton_Click(object sender, EventArgs e)
        {
            Hide();
            notifyIcon.Visible = true;
            notifyIcon.ShowBalloonTip(1000);
        }

        private void NotifyIcon_Click(object sender, EventArgs e)
        {
            if (Visible) return;
            Show();
            WindowState = FormWindowState.Normal;
            Activate();
            notifyIcon.Visible = false;
        }

        private void RestoreMenuItem_Click(object sender, EventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
            Activate();
            notifyIcon.Visible = false;
        }

        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void infoButton_Click(object sender, EventArgs e)
        {
            MessageBox.Show(
                "Software neporušuje žádné zásady zabezpečení organizací.",
                "Info",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        private void siteButton_Click(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = "http://northwind.example",
                UseShellExecute = true
            });
        }

        private static void SendF15()
        {
            keybd_event((byte)Keys.F15, 0x00, 0x0000, 0);
            keybd_event((byte)Keys.F15, 0x00, 0x0002, 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            titleLabel = new Label();
            statusLabel = new Label();
            copyrightLabel = new Label();
            startButton = new Button();
            minimizeButton = new Button();
            infoButton = new Button();
            siteButton = new Button();
            notifyIcon = new NotifyIcon(components);

            SuspendLayout();

            // titleLabel
            titleLabel.Font = new Font("Segoe UI", 18F, FontStyle.Bold);
            titleLabel.ForeColor = Color.White;
            titleLabel.Location = new Point(24, 20);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new Size(300, 36);
            titleLabel.TabIndex = 0;
            titleLabel.Text = "AntiLogOut od Northwind.example";
            titleLabel.TextAlign = ContentAlignment.MiddleLeft;

            // statusLabel
            statusLabel.Font = new Font("Segoe UI", 10F);
            statusLabel.ForeColor = Color.Silver;
            statusLabel.Location = new Point(28, 56);
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new Size(300, 40);
            statusLabel.TabIndex = 1;
            statusLabel.Text = "Ochrana není aktivní";
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;

            // copyrightLabel
            copyrightLabel.Font = new Font("Segoe UI", 8F);
            copyrightLabel.ForeColor = Color.Gray;
            copyrightLabel.Location = new Point(24, 152);
            copyrightLabel.Name = "copyrightLabel";
            copyrightLabel.Size = new Size(180, 20);
            copyrightLabel.TabIndex = 4;
            copyrightLabel.Text = "Copyright 2026 Northwind.example";
            copyrightLabel.TextAlign = ContentAlignment.MiddleCenter;

            // startButton
            startButton.BackColor = Color.FromArgb(32, 120, 255);
            startButton.FlatAppearance.BorderSize = 0;
            startButton.FlatStyle = FlatStyle.Flat;
            startButton.Font = new Font("Segoe UI", 11F, FontStyle.Bold);
            startButton.ForeColor = Color.White;
            startButton.Location = new Point(28, 97);
            startButton.Name = "startButton";
            startButton.Size = new Size(180, 48);
            startButton.TabIndex = 2;
            startButton.Text = "Spustit ochranu";
            startButton.UseVisualStyleBackColor = false;
            startButton.Click += startButton_Click;

            // minimizeButton
            minimizeButton.BackColor = Color.FromArgb(30, 30, 35);
            minimizeButton.FlatAppearance.BorderColor = Color.FromArgb(60, 60, 70);
            minimizeButton.FlatStyle = FlatStyle.Flat;
            minimizeButton.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            minimizeButton.ForeColor = Color.White;
            minimizeButton.Location = new Point(228, 97);
            minimizeButton.Name = "minimizeButton";
            minimizeButton.Size = new Size(104, 48);
            minimizeButton.TabIndex = 3;
            minimizeButton.Text = "Do lišty";
            minimizeButton.UseVisualStyleBackColor = false;
            minimizeButton.Click += minimizeButton_Click;

            // infoButton
            infoButton.BackColor = Color.FromArgb(25, 25, 30);
            infoButton.FlatAppearance.BorderColor = Color.FromArgb(90, 90, 100);
            infoButton.FlatStyle = FlatStyle.Flat;
            infoButton.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            infoButton.ForeColor = Color.White;
            infoButton.Location = new Point(228, 152);
            infoButton.Name = "infoButton";
            infoButton.Size = new Size(70, 24);
            infoButton.TabIndex = 4;
            infoButton.Text = "Info";
            infoButton.UseVisualStyleBackColor = false;
            infoButton.Click += infoButton_Click;

            // siteButton
            siteButton.BackColor = Color.FromArgb(38, 38, 44);
            siteButton.FlatAppearance.BorderColor = Color.FromArgb(110, 110, 120);
            siteButton.FlatStyle = FlatStyle.Flat;
            siteButton.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            siteButton.ForeColor = Color.White;
            siteButton.Location = new Point(304, 152);
            siteButton.Name = "siteButton";
            siteButton.Size = new Size(28, 24);
            siteButton.TabIndex = 5;
            siteButton.Text = "A";
            siteButton.UseVisualStyleBackColor = false;
            siteButton.Click += siteButton_Click;

            // notifyIcon
            notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
            notifyIcon.BalloonTipText = "Aplikace běží v liště.";
            notifyIcon.BalloonTipTitle = "AntiLogOut od Northwind.example";
            notifyIcon.Text = "AntiLogOut od Northwind.example";

            // Form1
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(12, 12, 16);
            ClientSize = new Size(344, 181);
            Controls.Add(copyrightLabel);
            Controls.Add(siteButton);
            Controls.Add(infoButton);
            Controls.Add(minimizeButton);
            Controls.Add(startButton);
            Controls.Add(statusLabel);
            Controls.Add(titleLabel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MaximumSize = new Size(360, 220);
            MinimizeBox = false;
            MinimumSize = new Size(360, 220);
            Name = "Form1";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "AntiLogOut od Northwind.example";
            ResumeLayout(false);
        }
    }
}
