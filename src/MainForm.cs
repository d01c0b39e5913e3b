/*
 * Lets the user pick files or a folder, then sets loadingfile to 0 or 1 to say which dialog holds
 * the choice and opens a modal LoadingForm given this form, which can reach the dialogs and list
 * through the public fields. FileSUM rewrites the count label from the list's item count, and the
 * combo box rebuilds every row's new name.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace phototime {
/// <summary>
/// The main window: adds files or a folder through LoadingForm, lists them and shows their count.
/// </summary>
public class MainForm : Form
{
  public OpenFileDialog OFD;
  public FolderBrowserDialog FBD;
  public ListView GxslistView1;
  public int loadingfile;
  private Button button1;
  private Button button2;
  private Label label1;
  private Label label2;
  private ComboBox comboBox1;
  EvnorixFileinfo gFile = new EvnorixFileinfo();
  public MainForm() {
   InitializeComponent();
   // The sorter starts with Order None, so its Compare returns 0 and rows keep their added order
   // until Order is changed.
   GxslistView1.ListViewItemSorter = new ListViewColumnSorter();
   // The list is still empty here, so the label reads 共 0 个文件.
   FileSUM();
  }
  public void FileSUM() {
   label1.Text = "共 " + GxslistView1.Items.Count + " 个文件";
  }
  void button1_Click(object sender, EventArgs e) {
   if (OFD.ShowDialog() == DialogResult.OK) {
    loadingfile = 0;
    new LoadingForm(this).ShowDialog();
   }
  }
  void button2_Click(object sender, EventArgs e) {
   if (FBD.ShowDialog() == DialogResult.OK) {
    loadingfile = 1;
    new LoadingForm(this).ShowDialog();
   }
  }
  void comboBox1_SelectedIndexChanged(object sender, EventArgs e) {
   foreach (ListViewItem lvi in GxslistView1.Items) {
    // Column 2 holds the shooting time text, and column 1 receives the new name built from it.
    lvi.SubItems[1].Text = gFile.DateFormat(lvi.SubItems[2].Text, comboBox1);
   }
  }
  #region Windows Form Designer generated code
  private IContainer components = null;
  protected override void Dispose(bool disposing) {
   if (disposing && (components != null)) components.Dispose();
   base.Dispose(disposing);
  }
  private void InitializeComponent() {
   this.OFD = new System.Windows.Forms.OpenFileDialog();
   this.FBD = new System.Windows.Forms.FolderBrowserDialog();
   this.GxslistView1 = new System.Windows.Forms.ListView();
   this.button1 = new System.Windows.Forms.Button();
   this.button2 = new System.Windows.Forms.Button();
   this.label1 = new System.Windows.Forms.Label();
   this.label2 = new System.Windows.Forms.Label();
   this.comboBox1 = new System.Windows.Forms.ComboBox();
   this.SuspendLayout();
   //
   // OFD
   //
   this.OFD.Multiselect = true;
   this.OFD.Title = "添加文件";
   //
   // GxslistView1
   //
   this.GxslistView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
   this.GxslistView1.Columns.Add("原文件名", 120);
   this.GxslistView1.Columns.Add("新文件名", 140);
   this.GxslistView1.Columns.Add("拍摄时间", 130);
   this.GxslistView1.Columns.Add("大小", 70);
   this.GxslistView1.Columns.Add("类型", 50);
   this.GxslistView1.Columns.Add("路径", 260);
   this.GxslistView1.FullRowSelect = true;
   this.GxslistView1.Location = new System.Drawing.Point(12, 41);
   this.GxslistView1.Name = "GxslistView1";
   this.GxslistView1.Size = new System.Drawing.Size(776, 397);
   this.GxslistView1.TabIndex = 4;
   this.GxslistView1.View = System.Windows.Forms.View.Details;
   this.GxslistView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(ListViewHelper.ListView_ColumnClick);
   //
   // button1
   //
   this.button1.Location = new System.Drawing.Point(12, 12);
   this.button1.Name = "button1";
   this.button1.Size = new System.Drawing.Size(90, 23);
   this.button1.TabIndex = 0;
   this.button1.Text = "添加文件";
   this.button1.Click += new System.EventHandler(this.button1_Click);
   //
   // button2
   //
   this.button2.Location = new System.Drawing.Point(108, 12);
   this.button2.Name = "button2";
   this.button2.Size = new System.Drawing.Size(90, 23);
   this.button2.TabIndex = 1;
   this.button2.Text = "添加文件夹";
   this.button2.Click += new System.EventHandler(this.button2_Click);
   //
   // label2
   //
   this.label2.AutoSize = true;
   this.label2.Location = new System.Drawing.Point(220, 17);
   this.label2.Name = "label2";
   this.label2.Size = new System.Drawing.Size(77, 12);
   this.label2.TabIndex = 5;
   this.label2.Text = "新文件名格式";
   //
   // comboBox1
   //
   this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
   this.comboBox1.Items.AddRange(new object[] {
   "yyyyMMdd_HHmmss",
   "yyyy-MM-dd HH.mm.ss",
   "yyyyMMddHHmmss"});
   this.comboBox1.Location = new System.Drawing.Point(303, 13);
   this.comboBox1.Name = "comboBox1";
   this.comboBox1.Size = new System.Drawing.Size(160, 20);
   this.comboBox1.TabIndex = 2;
   this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
   //
   // label1
   //
   this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
   this.label1.AutoSize = true;
   this.label1.Location = new System.Drawing.Point(690, 17);
   this.label1.Name = "label1";
   this.label1.Size = new System.Drawing.Size(71, 12);
   this.label1.TabIndex = 3;
   //
   // MainForm
   //
   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
   this.ClientSize = new System.Drawing.Size(800, 450);
   this.Controls.Add(this.GxslistView1);
   this.Controls.Add(this.label1);
   this.Controls.Add(this.comboBox1);
   this.Controls.Add(this.label2);
   this.Controls.Add(this.button2);
   this.Controls.Add(this.button1);
   this.Name = "MainForm";
   this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
   this.Text = "照片时间";
   this.ResumeLayout(false);
   this.PerformLayout();
  }
  #endregion
 }
}
