/*
 * xUnit tests that drive MainForm end to end, each with a fresh form and its own temporary folder,
 * deleted with all its contents on Dispose. Files are made with chosen sizes and write times,
 * loaded through LoadingForm as the buttons do, and read back cell by cell. Answer clicks the
 * duplicate prompt from a background thread, and column clicks go through ListView's protected
 * OnColumnClick by reflection.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
namespace phototime.Tests {
public class MainFormTests : IDisposable
{
  /// <summary>
  /// A Guid in the name keeps separate runs from sharing a folder.
  /// </summary>
  string dir = Path.Combine(Path.GetTempPath(), "phototime-" + Guid.NewGuid().ToString("N"));
  MainForm f = new MainForm();
  public MainFormTests() { Directory.CreateDirectory(dir); }
  public void Dispose() { f.Dispose(); Directory.Delete(dir, true); }
  string MakeFile(string name, int size, DateTime time) {
   string path = Path.Combine(dir, name);
   File.WriteAllBytes(path, new byte[size]);
   File.SetLastWriteTime(path, time);
   return path;
  }
  // Loads as the buttons do, and checks that the count label changed on this thread, which made the windows.
  void Load(int loadingfile) {
   f.loadingfile = loadingfile;
   int changedOn = Thread.CurrentThread.ManagedThreadId;
   // changedOn is overwritten only when the label text changes, so a load that leaves the text
   // unchanged still passes the check.
   f.Controls["label1"].TextChanged += delegate { changedOn = Thread.CurrentThread.ManagedThreadId; };
   // ShowDialog blocks until LoadingForm closes, so the list is complete before the asserts run.
   new LoadingForm(f).ShowDialog();
   Assert.Equal(Thread.CurrentThread.ManagedThreadId, changedOn);
  }
  string Cell(int row, int column) { return f.GxslistView1.Items[row].SubItems[column].Text; }
  // Answers the duplicate question that LoadingForm asks, once it is on the screen:
  // Mono's message box hangs when it is closed while it is still being mapped.
  void Answer(DialogResult result) {
   new Thread(() => {
    // Polls every 50 ms for at most 200 tries, about ten seconds, then gives up without answering.
    for (int i = 0; i < 200; i++) {
     Thread.Sleep(50);
     try {
      // Enumerating OpenForms while the UI thread opens or closes forms throws
      // InvalidOperationException; the catch lets the next poll try again.
      foreach (Form form in Application.OpenForms) if (form.Text == "操作提示" && form.Visible) {
       Thread.Sleep(500);
       // Setting DialogResult on a modal form closes it, and BeginInvoke runs that on the thread
       // owning the box.
       form.BeginInvoke((Action)(() => form.DialogResult = result));
       return;
      }
     } catch (InvalidOperationException) { }
    }
   }) { IsBackground = true }.Start();
  }
  [Fact]
  public void AddFilesListsEachFileAndCountsIt() {
   f.OFD.FileName = MakeFile("IMG_0001.dat", 10, new DateTime(2019, 5, 4, 8, 9, 10));
   Load(0);
   // Expected row: name without extension, an empty new name since no pattern is chosen, the write
   // time as shooting time, 10 bytes, the dotted extension and the full path.
   Assert.Equal(new[] { "IMG_0001", "", "2019-05-04 08:09:10", "10bytes", ".dat", Path.Combine(dir, "IMG_0001.dat") },
    new[] { Cell(0, 0), Cell(0, 1), Cell(0, 2), Cell(0, 3), Cell(0, 4), Cell(0, 5) });
   Assert.Equal("共 1 个文件", f.Controls["label1"].Text);
  }
  [Fact]
  public void AddFolderListsEveryFileAndAnEmptyFolderNone() {
   f.FBD.SelectedPath = dir;
   Load(1);
   Assert.Empty(f.GxslistView1.Items);
   MakeFile("a.txt", 1, DateTime.Now);
   MakeFile("b.txt", 2, DateTime.Now);
   Load(1);
   Assert.Equal(2, f.GxslistView1.Items.Count);
   Assert.Equal("共 2 个文件", f.Controls["label1"].Text);
  }
  [Fact]
  public void AFileListedTwiceIsSkippedOnOkAndCancelStopsTheBatch() {
   MakeFile("a.txt", 1, DateTime.Now);
   f.FBD.SelectedPath = dir;
   Load(1);
   MakeFile("b.txt", 1, DateTime.Now);
   // a.txt is already listed, so this load asks about it; Cancel stops the batch before b.txt,
   // leaving one row.
   Answer(DialogResult.Cancel);
   Load(1);
   Assert.Single(f.GxslistView1.Items);
   // OK skips the repeated a.txt and goes on to add b.txt.
   Answer(DialogResult.OK);
   Load(1);
   Assert.Equal(new[] { "a", "b" }, new[] { Cell(0, 0), Cell(1, 0) });
  }
  [Fact]
  public void ColumnClickSortsAscendingThenDescending() {
   MakeFile("b.txt", 1, DateTime.Now);
   MakeFile("a.txt", 1, DateTime.Now);
   MakeFile("c.txt", 1, DateTime.Now);
   f.FBD.SelectedPath = dir;
   Load(1);
   f.Show();
   // Invoking OnColumnClick raises ColumnClick as a real click would, reaching the handler wired
   // in InitializeComponent.
   MethodInfo click = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
   click.Invoke(f.GxslistView1, new object[] { new ColumnClickEventArgs(0) });
   Assert.Equal(new[] { "a", "b", "c" }, new[] { Cell(0, 0), Cell(1, 0), Cell(2, 0) });
   // A second click on the same column is expected to reverse the order.
   click.Invoke(f.GxslistView1, new object[] { new ColumnClickEventArgs(0) });
   Assert.Equal(new[] { "c", "b", "a" }, new[] { Cell(0, 0), Cell(1, 0), Cell(2, 0) });
  }
  [Fact]
  public void ChoosingAPatternFillsEveryNewName() {
   MakeFile("a.txt", 1, new DateTime(2019, 5, 4, 8, 9, 10));
   MakeFile("b.txt", 1, new DateTime(2021, 1, 2, 3, 4, 5));
   f.FBD.SelectedPath = dir;
   Load(1);
   ComboBox patterns = (ComboBox)f.Controls["comboBox1"];
   for (int p = 0; p < 2; p++) {
    patterns.SelectedIndex = p;
    // Example: 2019-05-04 08:09:10 with pattern yyyyMMdd_HHmmss must give 20190504_080910.
    for (int i = 0; i < 2; i++) Assert.Equal(DateTime.Parse(Cell(i, 2)).ToString(patterns.Text), Cell(i, 1));
   }
   // Pattern 1 is selected last; either row may come first, so both dates are allowed.
   Assert.Contains(Cell(0, 1), new[] { "2019-05-04 08.09.10", "2021-01-02 03.04.05" });
  }
  [Fact]
  public void SizeTextHasThreeUnits() {
   EvnorixFileinfo info = new EvnorixFileinfo();
   Assert.Equal("1023bytes", info.Filesize(MakeFile("a", 1023, DateTime.Now)));
   // 1536 / 1024 = 1.5 and 1572864 / 1048576 = 1.5, so each unit is 1024 times the one before.
   Assert.Equal("1.5KB", info.Filesize(MakeFile("b", 1536, DateTime.Now)));
   Assert.Equal("1.5MB", info.Filesize(MakeFile("c", 1572864, DateTime.Now)));
  }
  [Fact]
  public void DateFormatStrReadsExifTextWithItsTrailingNul() {
   // EXIF date text has colons in the date and a trailing NUL; the result has dashes and no NUL.
   Assert.Equal("2012-06-30 10:00:00", new EvnorixFileinfo().DateFormatStr("2012:06:30 10:00:00\0"));
  }
  [Fact]
  public void ShootingTimeFallsBackToTheFileTime() {
   EvnorixFileinfo info = new EvnorixFileinfo();
   DateTime time = new DateTime(2015, 7, 8, 9, 10, 11);
   string picture = Path.Combine(dir, "p.jpg");
   using (Bitmap bitmap = new Bitmap(4, 4)) bitmap.Save(picture, ImageFormat.Jpeg);
   File.SetLastWriteTime(picture, time);
   // A text file, an empty and a one-byte .jpg, and a small JPEG written by Bitmap must all yield
   // the write time.
   foreach (string path in new[] { MakeFile("text.txt", 20, time), MakeFile("empty.jpg", 0, time), MakeFile("one.jpg", 1, time), picture })
    Assert.Equal("2015-07-08 09:10:11", info.DateFormatStr(info.Exifinfo(path)));
  }
 }
}
