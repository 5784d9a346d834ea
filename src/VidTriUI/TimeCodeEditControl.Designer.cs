namespace melveLia.VidTriUI
{
    partial class TimeCodeEditControl
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.textBox = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.AlwaysActive = false;
            this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Ribbon;
            this.textBox.Location = new System.Drawing.Point(3, 3);
            this.textBox.MinimumSize = new System.Drawing.Size(68, 0);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(74, 20);
            this.textBox.StateCommon.Border.Draw = ComponentFactory.Krypton.Toolkit.InheritBool.False;
            this.textBox.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.textBox.TabIndex = 0;
            this.textBox.Text = "00:00:00:00";
            this.textBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
            this.textBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.textBox_PreviewKeyDown);
            // 
            // TimeCodeEditControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.textBox);
            this.Name = "TimeCodeEditControl";
            this.Size = new System.Drawing.Size(80, 26);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ComponentFactory.Krypton.Toolkit.KryptonTextBox textBox;
    }
}
