using Obbemex.Controls;

namespace Obbemex.BelveTia.AcquisitionComponent
{
    internal partial class FormAcquisition
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean any resources being used.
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

        #region Component

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAcquisition));
            this.pictureBoxFinger1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxFinger2 = new System.Windows.Forms.PictureBox();
            this.pictureBoxFinger3 = new System.Windows.Forms.PictureBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelQualityThreshold = new System.Windows.Forms.Label();
            this.trackBarQualityThreshold = new System.Windows.Forms.TrackBar();
            this.buttonStop = new System.Windows.Forms.Button();
            this.progressBarQuality = new Obbemex.Controls.ProgressBar();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinger1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinger2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinger3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarQualityThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxFinger1
            // 
            this.pictureBoxFinger1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxFinger1.Location = new System.Drawing.Point(20, 130);
            this.pictureBoxFinger1.Name = "pictureBoxFinger1";
            this.pictureBoxFinger1.Size = new System.Drawing.Size(180, 180);
            this.pictureBoxFinger1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxFinger1.TabIndex = 0;
            this.pictureBoxFinger1.TabStop = false;
            // 
            // pictureBoxFinger2
            // 
            this.pictureBoxFinger2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxFinger2.Location = new System.Drawing.Point(220, 130);
            this.pictureBoxFinger2.Name = "pictureBoxFinger2";
            this.pictureBoxFinger2.Size = new System.Drawing.Size(180, 180);
            this.pictureBoxFinger2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxFinger2.TabIndex = 1;
            this.pictureBoxFinger2.TabStop = false;
            // 
            // pictureBoxFinger3
            // 
            this.pictureBoxFinger3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxFinger3.Location = new System.Drawing.Point(420, 130);
            this.pictureBoxFinger3.Name = "pictureBoxFinger3";
            this.pictureBoxFinger3.Size = new System.Drawing.Size(180, 180);
            this.pictureBoxFinger3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxFinger3.TabIndex = 2;
            this.pictureBoxFinger3.TabStop = false;
            // 
            // labelStatus
            // 
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.Location = new System.Drawing.Point(20, 330);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(625, 25);
            this.labelStatus.TabIndex = 3;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelQualityThreshold
            // 
            this.labelQualityThreshold.AutoSize = true;
            this.labelQualityThreshold.Location = new System.Drawing.Point(415, 420);
            this.labelQualityThreshold.Name = "labelQualityThreshold";
            this.labelQualityThreshold.Size = new System.Drawing.Size(110, 13);
            this.labelQualityThreshold.TabIndex = 4;
            this.labelQualityThreshold.Text = "Quality Threshold : 60";
            this.labelQualityThreshold.Visible = false;
            // 
            // trackBarQualityThreshold
            // 
            this.trackBarQualityThreshold.Location = new System.Drawing.Point(415, 375);
            this.trackBarQualityThreshold.Maximum = 100;
            this.trackBarQualityThreshold.Name = "trackBarQualityThreshold";
            this.trackBarQualityThreshold.Size = new System.Drawing.Size(110, 45);
            this.trackBarQualityThreshold.TabIndex = 5;
            this.trackBarQualityThreshold.TickFrequency = 10;
            this.trackBarQualityThreshold.Value = 60;
            this.trackBarQualityThreshold.Visible = false;
            this.trackBarQualityThreshold.ValueChanged += new System.EventHandler(this.trackBarQualityThreshold_ValueChanged);
            // 
            // buttonStop
            // 
            this.buttonStop.Location = new System.Drawing.Point(140, 375);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(75, 25);
            this.buttonStop.TabIndex = 6;
            this.buttonStop.Text = "Stop";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // progressBarQuality
            // 
            this.progressBarQuality.BarOffset = 1;
            this.progressBarQuality.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.progressBarQuality.Caption = "Progress";
            this.progressBarQuality.CaptionColor = System.Drawing.Color.Black;
            this.progressBarQuality.CaptionMode = Obbemex.Controls.ProgressCaptionMode.Value;
            this.progressBarQuality.CaptionShadowColor = System.Drawing.Color.White;
            this.progressBarQuality.ChangeByMouse = false;
            this.progressBarQuality.DashSpace = 2;
            this.progressBarQuality.DashWidth = 5;
            this.progressBarQuality.Edge = Obbemex.Controls.ProgressBarEdge.None;
            this.progressBarQuality.EdgeColor = System.Drawing.Color.Gray;
            this.progressBarQuality.EdgeLightColor = System.Drawing.Color.LightGray;
            this.progressBarQuality.EdgeWidth = 1;
            this.progressBarQuality.FloodPercentage = 0F;
            this.progressBarQuality.FloodStyle = Obbemex.Controls.ProgressFloodStyle.Standard;
            this.progressBarQuality.Invert = true;
            this.progressBarQuality.Location = new System.Drawing.Point(620, 130);
            this.progressBarQuality.MainColor = System.Drawing.Color.Blue;
            this.progressBarQuality.Maximum = 90;
            this.progressBarQuality.Minimum = 0;
            this.progressBarQuality.Name = "progressBarQuality";
            this.progressBarQuality.Orientation = Obbemex.Controls.ProgressBarDirection.Vertical;
            this.progressBarQuality.ProgressBackColor = System.Drawing.Color.Transparent;
            this.progressBarQuality.ProgressBarStyle = Obbemex.Controls.ProgressStyle.Solid;
            this.progressBarQuality.SecondColor = System.Drawing.Color.Transparent;
            this.progressBarQuality.Shadow = true;
            this.progressBarQuality.ShadowOffset = 1;
            this.progressBarQuality.Size = new System.Drawing.Size(25, 180);
            this.progressBarQuality.Step = 1;
            this.progressBarQuality.TabIndex = 7;
            this.progressBarQuality.TextAntialias = true;
            this.progressBarQuality.Value = 0;
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Location = new System.Drawing.Point(222, 20);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(220, 90);
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxLogo.TabIndex = 8;
            this.pictureBoxLogo.TabStop = false;
            // 
            // FormAcquisition
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(659, 449);
            this.Controls.Add(this.pictureBoxLogo);
            this.Controls.Add(this.progressBarQuality);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.trackBarQualityThreshold);
            this.Controls.Add(this.labelQualityThreshold);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.pictureBoxFinger3);
            this.Controls.Add(this.pictureBoxFinger2);
            this.Controls.Add(this.pictureBoxFinger1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAcquisition";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Acquisition";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAcquisition_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinger1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinger2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinger3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarQualityThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Attributes
        /// <summary>
        /// PictureBox to display the image of the finger 1.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxFinger1;

        /// <summary>
        /// PictureBox to display the image of the finger 2.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxFinger2;

        /// <summary>
        /// PictureBox to display the image of the finger 3.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxFinger3;

        /// <summary>
        /// Label to diplay the feedback.
        /// </summary>
        private System.Windows.Forms.Label labelStatus;

        /// <summary>
        /// Label to diplay the quality threshold.
        /// </summary>
        private System.Windows.Forms.Label labelQualityThreshold;

        /// <summary>
        /// Slider to change the value of the quality threshold.
        /// </summary>
        private System.Windows.Forms.TrackBar trackBarQualityThreshold;

        /// <summary>
        /// Button cancelling the acquisition.
        /// </summary>
        private System.Windows.Forms.Button buttonStop;

        /// <summary>
        /// Bar diplaying a level of quality visually.
        /// </summary>
        private ProgressBar progressBarQuality;

        /// <summary>
        /// PictureBox to display a logo.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        #endregion
    }
}
