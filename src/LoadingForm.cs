/*
 * Shows progress while the files picked in the main window's file dialog or folder dialog are read
 * and then added as rows to that window's list view. The load handler starts a worker thread. For
 * each path, the worker fills a Tpersonnes record through EvnorixFileinfo (name, EXIF time,
 * formatted date, size, extension and path) and adds it to the shared personnes list. Each path
 * that already appears in the list view's path column raises a prompt. A final Invoke then runs
 * loadingfile on the window's thread, refreshes the main window's totals, disposes the dialog and
 * closes, and closing clears the list and aborts the worker.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Linq;//count
using System.Collections.Generic;//list
namespace phototime {
public class LoadingForm : Form
{
  private MainForm F1;
  /// <summary>
  /// Set when the window loads. Aborted at the end of each worker method and again when the window
  /// closes.
  /// </summary>
  private Thread thread;
  private ProgressBar progressBar1;
  private Label label1;
  private Label label3;
  /// <summary>
  /// One record per file; its six strings become the list view's columns in declaration order, so
  /// FilePath lands in sub-item 5.
  /// </summary>
  public struct Tpersonnes
  {
   public string OriginalFileName;//原始文件名
   public string NewFileName;//新文件名
   public string DateTime;//拍摄时间
   public string DateTimeOriginal;//原始时间
   //参数20120630
   public string Size;
   public string ExtensionName;
   public string FilePath;
  }
  /// <summary>
  /// Written by the worker thread and read by loadingfile; emptied after a load, on cancel and on
  /// close.
  /// </summary>
  List<Tpersonnes> personnes= new List<Tpersonnes>();
  EvnorixFileinfo gFile = new EvnorixFileinfo();
  public LoadingForm(MainForm mainForm) {
   InitializeComponent();
   F1 = mainForm;
  }
  public void fileThread() {
   // The files are read on this worker thread; every change to a window runs on the window's own
   // thread through Invoke.
   Invoke((MethodInvoker)delegate { label1.Text = "正在分析文件"; });
   int filecount = F1.OFD.SafeFileNames.Count();
   // Reading the names fills the first half of the bar and analysing fills the second. With 4
   // files, values 1..4 show 12..50% here and 5..8 show 62..100% below.
   Invoke((MethodInvoker)delegate { progressBar1.Maximum = filecount*2; });
   string[] fname = new string[filecount];
   int n=0;
   for(int j=0; j<filecount; j++){
    fname[j] = F1.OFD.FileNames[j];
    // Invoke blocks until the delegate has run, so the captured j still holds this pass's value
    // when the bar is set.
    Invoke((MethodInvoker)delegate {
    progressBar1.Value = j+1;
    label3.Text = ((j+1)*50/filecount).ToString()+"%";
    });
   }
   foreach (string oname in fname) {
    Tpersonnes tmp_personnes = new Tpersonnes();
    tmp_personnes.OriginalFileName = gFile.Filename(oname);
    tmp_personnes.NewFileName = "";
    tmp_personnes.DateTimeOriginal = gFile.Exifinfo(oname);
    tmp_personnes.DateTime = gFile.DateFormatStr(tmp_personnes.DateTimeOriginal);
    tmp_personnes.Size = gFile.Filesize(oname);
    tmp_personnes.ExtensionName = gFile.Fileclass(oname);    
    tmp_personnes.FilePath = oname;
    personnes.Add(tmp_personnes);
    Invoke((MethodInvoker)delegate {
    for (int i = 0; i < F1.GxslistView1.Items.Count; i++)
    {
      ///如果文件名被重复添加，则取消重复的文件
     if (tmp_personnes.FilePath == F1.GxslistView1.Items[i].SubItems[5].Text) {
      DialogResult dr = MessageBox.Show("您已加载过“" + tmp_personnes.FilePath + "”文件，是否取消“" + tmp_personnes.OriginalFileName + "”文件的重复加载？",  "操作提示", MessageBoxButtons.OKCancel,MessageBoxIcon.Asterisk);
      if (dr == DialogResult.OK) {
        personnes.Remove(tmp_personnes);
      }
      if (dr == DialogResult.Cancel) {
        personnes.Clear(); F1.FileSUM(); F1.OFD.Dispose(); Close(); thread.Abort();
      }
     }
    }
    progressBar1.Value = filecount+n+1;
    label3.Text = ((n+1)*50/filecount+50).ToString()+"%";
    });
    // Counted after the Invoke returns, so the delegate above read this file's n.
    n++;
   }
   // The rows are added on the window's thread because loadingfile touches the list view and
   // progress bar directly.
   Invoke((MethodInvoker)delegate {
   label1.Text = "开始载入文件";
   progressBar1.Value=0;
   // Uses the count left after duplicate removal, not the number of files picked.
   progressBar1.Maximum = personnes.Count;//加载30个文件，滚动条加载30个
   loadingfile();
   label1.Text = "加载完成！";
   F1.FileSUM();
   F1.OFD.Dispose();
   personnes.Clear();
   Close();
   });
   thread.Abort();
  }
  private void folderThread() {
   Invoke((MethodInvoker)delegate { label1.Text = "正在分析文件"; });
   DirectoryInfo Folder = new DirectoryInfo(F1.FBD.SelectedPath);
   int filecount = Directory.GetFiles(F1.FBD.SelectedPath).Length;
   Invoke((MethodInvoker)delegate { progressBar1.Maximum = filecount; });
   int n=0;
   foreach (FileInfo NextFile in Folder.GetFiles("*.*")) {
    Tpersonnes tmp_personnes = new Tpersonnes();
    tmp_personnes.OriginalFileName = gFile.Filename(NextFile.FullName);
    tmp_personnes.NewFileName = "";
    tmp_personnes.DateTimeOriginal = gFile.Exifinfo(NextFile.FullName);
    tmp_personnes.DateTime = gFile.DateFormatStr(tmp_personnes.DateTimeOriginal);
    tmp_personnes.Size = gFile.Filesize(NextFile.FullName);
    tmp_personnes.ExtensionName = gFile.Fileclass(NextFile.FullName);
    tmp_personnes.FilePath = NextFile.FullName;
    personnes.Add(tmp_personnes);
    Invoke((MethodInvoker)delegate {
    for (int i = 0; i < F1.GxslistView1.Items.Count; i++)
    {
      ///如果文件名被重复添加，则取消重复的文件
     if (tmp_personnes.FilePath == F1.GxslistView1.Items[i].SubItems[5].Text) {
      DialogResult dr = MessageBox.Show("您已加载过“" + tmp_personnes.FilePath + "”文件，是否取消“" + tmp_personnes.OriginalFileName + "”文件的重复加载？",  "操作提示", MessageBoxButtons.OKCancel,MessageBoxIcon.Asterisk);
      if (dr == DialogResult.OK) {
        personnes.Remove(tmp_personnes);
      }
      if (dr == DialogResult.Cancel) {
        personnes.Clear(); F1.FileSUM(); F1.FBD.Dispose(); Close(); thread.Abort();
      }
     }
    }
    // One pass fills the whole bar. With 4 files, the first file sets value 0 and shows 25%, and
    // the last sets 3 and shows 100%. An empty folder never enters the loop, so the division is
    // never reached.
    progressBar1.Value = n;
    label3.Text = ((n+1)*100/filecount).ToString()+"%";
    });
    n++;
   }
   Invoke((MethodInvoker)delegate {
   label1.Text = "开始载入文件";
   progressBar1.Value=0;
   progressBar1.Maximum = personnes.Count;//加载30个文件，滚动条加载30个
   loadingfile();
   label1.Text = "加载完成！";
   F1.FileSUM();
   F1.FBD.Dispose();
   personnes.Clear();
   Close();
   });
   thread.Abort();
  }
  /// <summary>
  /// Appends one list view row per record. BeginUpdate and EndUpdate hold off repainting until
  /// every row is in.
  /// </summary>
  private void loadingfile() {
   F1.GxslistView1.BeginUpdate ();
   for (int i = 0; i < personnes.Count; i++) {
     ListViewItem lvi = new ListViewItem(personnes[i].OriginalFileName);
     lvi.SubItems.Add(personnes[i].NewFileName);
     // An EXIF time written as "YYYY:MM:DD ..." has a colon at index 4, and those rows get a grey
     // date cell. Substring needs DateTimeOriginal to have at least five characters.
     if (personnes[i].DateTimeOriginal.Substring(4,1) == ":") {
         // Without this, the sub-item BackColor below is ignored in favour of the row's style.
         lvi.UseItemStyleForSubItems = false;
         lvi.SubItems.Add(personnes[i].DateTime).BackColor = Color.FromArgb(240, 240, 240);
     } else {
         lvi.SubItems.Add(personnes[i].DateTime);
     }
     //参数20120630
     lvi.SubItems.Add(personnes[i].Size);
     lvi.SubItems.Add(personnes[i].ExtensionName);
     lvi.SubItems.Add(personnes[i].FilePath);
     F1.GxslistView1.Items.Add(lvi);
    progressBar1.Value = i+1;
    // With 3 records, the rows show 33%, 66% and then 100%.
    label3.Text = ((i+1)*100/personnes.Count).ToString()+"%";
   }
   F1.GxslistView1.EndUpdate();
  }
  void LoadingForm_Load(object sender, EventArgs e) {
   // 0 loads the file dialog's selection and 1 loads the folder. Any other value starts no thread.
   // The thread starts once the window is made, so that its Invoke calls run on this thread.
   switch(F1.loadingfile){
    case 0:
     thread = new Thread(new ThreadStart(fileThread));  
     BeginInvoke((MethodInvoker)thread.Start);
     break;
    case 1:
     thread = new Thread(new ThreadStart(folderThread)); 
     BeginInvoke((MethodInvoker)thread.Start);
     break;
   }
  }
  /// <summary>
  /// Runs both when a load finishes and when the user closes the window early. F1.loadingfile picks
  /// which dialog to dispose, with the same 0 and 1 values as the load handler.
  /// </summary>
  void LoadingForm_FormClosed(object sender, FormClosedEventArgs e) {
   personnes.Clear();
   F1.FileSUM();
   switch(F1.loadingfile){
    case 0:
     F1.OFD.Dispose();
     break;
    case 1:
     F1.FBD.Dispose();
     break;
   }
   thread.Abort();
  }
  #region Windows Form Designer generated code
  private IContainer components = null;
  protected override void Dispose(bool disposing) {
   if (disposing && (components != null)) components.Dispose();
   base.Dispose(disposing);
  }
  private void InitializeComponent() {
   System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadingForm));
   this.progressBar1 = new System.Windows.Forms.ProgressBar();
   this.label1 = new System.Windows.Forms.Label();
   this.label3 = new System.Windows.Forms.Label();
   this.SuspendLayout();
   this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
   //
   // progressBar1
   //
   this.progressBar1.Location = new System.Drawing.Point(115, 36);
   this.progressBar1.Name = "progressBar1";
   this.progressBar1.Size = new System.Drawing.Size(227, 22);
   this.progressBar1.TabIndex = 0;
   //
   // label1
   //
   this.label1.AutoSize = true;
   this.label1.Location = new System.Drawing.Point(31, 41);
   this.label1.Name = "label1";
   this.label1.Size = new System.Drawing.Size(77, 12);
   this.label1.TabIndex = 2;
   this.label1.Text = "正在分析文件";
   //
   // label3
   //
   this.label3.AutoSize = true;
   this.label3.Location = new System.Drawing.Point(351, 41);
   this.label3.Name = "label3";
   this.label3.Size = new System.Drawing.Size(17, 12);
   this.label3.TabIndex = 5;
   this.label3.Text = "0%";
   //
   // LoadingForm
   //
   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
   this.ClientSize = new System.Drawing.Size(408, 100);
   this.Controls.Add(this.label3);
   this.Controls.Add(this.label1);
   this.Controls.Add(this.progressBar1);
   this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
   this.MaximizeBox = false;
   this.MinimumSize = new System.Drawing.Size(414, 125);
   this.Name = "LoadingForm";
   this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
   this.Text = "状态提示";
   this.Load += new System.EventHandler(this.LoadingForm_Load);
   this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LoadingForm_FormClosed);
   this.ResumeLayout(false);
   this.PerformLayout();
  }
  #endregion
 }
}
