/*
 * Modal about dialog that shows the add-in's name and version, credit lines, a link label and a
 * picture loaded from the form's resources. The constructor builds every control, and Dispose
 * releases the designer container.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace AntiSapmAddInsForOutlook2003
{
	/// <summary>
	/// About2 的摘要说明。
	/// </summary>
	public class About2 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.ComponentModel.Container components = null;

		public About2()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources=new System.Resources.ResourceManager(typeof(About2));
			this.label4=new System.Windows.Forms.Label();
			this.linkLabel1=new System.Windows.Forms.LinkLabel();
			this.label1=new System.Windows.Forms.Label();
			this.label2=new System.Windows.Forms.Label();
			this.label5=new System.Windows.Forms.Label();
			this.pictureBox1=new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// label4
			// 
			this.label4.Font=new System.Drawing.Font("Microsoft Sans Serif",12F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));
			this.label4.Location=new System.Drawing.Point(8,48);
			this.label4.Name="label4";
			this.label4.Size=new System.Drawing.Size(296,24);
			this.label4.TabIndex=22;
			this.label4.Text="Copyright held by Jordan Q. Lee";
			// 
			// linkLabel1
			// 
			this.linkLabel1.Font=new System.Drawing.Font("Microsoft Sans Serif",12F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));
			this.linkLabel1.Location=new System.Drawing.Point(8,120);
			this.linkLabel1.Name="linkLabel1";
			this.linkLabel1.Size=new System.Drawing.Size(232,23);
			this.linkLabel1.TabIndex=21;
			this.linkLabel1.TabStop=true;
			this.linkLabel1.Text="www.spamlab.example/~owner";
			// 
			// label1
			// 
			this.label1.Font=new System.Drawing.Font("Microsoft Sans Serif",15F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));
			this.label1.Location=new System.Drawing.Point(8,16);
			this.label1.Name="label1";
			this.label1.Size=new System.Drawing.Size(272,24);
			this.label1.TabIndex=18;
			this.label1.Text="Anti-Spammer Version 0.40";
			// 
			// label2
			// 
			this.label2.Font=new System.Drawing.Font("Microsoft Sans Serif",12F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));
			this.label2.Location=new System.Drawing.Point(8,72);
			this.label2.Name="label2";
			this.label2.Size=new System.Drawing.Size(312,24);
			this.label2.TabIndex=22;
			this.label2.Text="Dept. of Computer Science";
			// 
			// label5
			// 
			this.label5.Font=new System.Drawing.Font("Microsoft Sans Serif",12F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));
			this.label5.Location=new System.Drawing.Point(8,96);
			this.label5.Name="label5";
			this.label5.Size=new System.Drawing.Size(312,24);
			this.label5.TabIndex=22;
			this.label5.Text="Example University";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image=((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location=new System.Drawing.Point(264,16);
			this.pictureBox1.Name="pictureBox1";
			this.pictureBox1.Size=new System.Drawing.Size(120,128);
			this.pictureBox1.SizeMode=System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex=23;
			this.pictureBox1.TabStop=false;
			// 
			// About2
			// 
			this.AutoScaleBaseSize=new System.Drawing.Size(5,13);
			this.ClientSize=new System.Drawing.Size(394,152);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label5);
			this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox=false;
			this.Name="About2";
			this.Opacity=0.9;
			this.StartPosition=System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text="About Anti-Spammer 0.40";
			this.ResumeLayout(false);
		}
	}
}
