using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Globalization;
using System.IO;

namespace phototime
{
    //大小、分类、时间
    public class EvnorixFileinfo
    {
        //是否图片
        private bool IsPicture(FileStream fs)
        {
            bool isPictures = false;
            // A file shorter than the two header bytes cannot be classified, so it counts as not a picture.
            if (fs.Length > 1)          //如果文件大小大于1，也就是说，文件头的两个字节都在，空文件什么格式都有可能
            {
                BinaryReader br = new BinaryReader(fs);
                String fileclass = "";
                Byte buffer;
                buffer = br.ReadByte();
                // The two header bytes are joined as decimal text, so bytes 0xFF 0xD8 give
                // "255216". Only the first two bytes are compared.
                fileclass = buffer.ToString();
                buffer = br.ReadByte();
                fileclass += buffer.ToString();
                switch (fileclass)
                {
                    //JPEG (jpg) 文件头:FF D8FF E0 
                    case "255216":
                        isPictures = true;
                        break;
                    //BMP (bmp) 文件头:42 4D
                    case "6677":
                        isPictures = true;
                        break;
                    //GIF (gif) 文件头:47 49 46 38
                    case "7173":
                        isPictures = true;
                        break;
                    //PNG (png) 文件头:89 50 4E 47
                    case "13780":
                        isPictures = true;
                        break;
                    //TIFF (tif) 文件头:49 49 2A 00
                    case "7373":
                        isPictures = true;
                        break;
                }

            }
            return isPictures;
        }
        //time
        public string Exifinfo(string filePath)
        {
            string result = "";
            FileStream fs_source_file = new FileStream(filePath,
                FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            if (IsPicture(fs_source_file))
            {
                // IsPicture has advanced the stream by two bytes, so it is rewound before the
                // image is decoded.
                fs_source_file.Position = 0;
                // Decoding is done with validation turned off, which keeps the load fast because
                // only the metadata is read.
                // A file whose header looks like a picture but whose data does not decode, corrupt
                // or cut short, has no capture time to read, so the file time below is used.
                try
                {
                    Image image = Image.FromStream(fs_source_file, true, false);
                    PropertyItem[] propertyItems = image.PropertyItems;
                    Encoding asciiEncoding = Encoding.ASCII;
                    for (int i = 0; i < propertyItems.Length; i++)
                    {
                        // Tag 0x9003 holds the EXIF capture time as ASCII text in the form "yyyy:MM:dd
                        // HH:mm:ss". If the tag repeats, the last value is kept.
                        if (propertyItems[i].Id == 0x9003)
                        {
                            result = asciiEncoding.GetString(propertyItems[i].Value);
                        }
                    }
                    image.Dispose();
                }
                catch (ArgumentException)
                {
                }
                // When there is no capture tag, or it holds no time (blank or all zeros, as some
                // cameras write), the earlier of the creation time and the last-write time is used.
                // A copied file can have a creation time later than its write time.
                DateTime shot;
                if (!DateTime.TryParseExact(result.TrimEnd('\0'), "yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out shot))
                {
                    FileInfo info = new FileInfo(filePath);
                    if (info.CreationTime < info.LastWriteTime)
                    {
                        result = info.CreationTime.ToString();
                    }
                    else
                        result = info.LastWriteTime.ToString();

                }
            }
            else
            {
                FileInfo info = new FileInfo(filePath);
                if (info.CreationTime < info.LastWriteTime)
                {
                    result = info.CreationTime.ToString();
                }
                else
                    result = info.LastWriteTime.ToString();
            }
            fs_source_file.Dispose();
            fs_source_file.Close();
            return result;
        }
        //文件名
        public string Filename(string filePath)
        {
            string StrFileName = System.IO.Path.GetFileNameWithoutExtension(filePath);
            return StrFileName;

        }
        
        //文件大小
        public string Filesize(string filePath)
        {
            System.IO.FileInfo FileInfo = new FileInfo(filePath);
            string StrFileSize = string.Empty;
            if (FileInfo.Length >= 1048576)
            {
                // Sizes of 1 MB and above are shown in MB to two decimals, so 1572864 bytes gives
                // "1.5MB".
                StrFileSize = Math.Round(FileInfo.Length / 1048576.00, 2).ToString() + "MB";
            }
            else if (FileInfo.Length >= 1024)
            {
                StrFileSize = Math.Round(FileInfo.Length / 1024.00, 2).ToString() + "KB";
            }
            else
            {
                StrFileSize = FileInfo.Length.ToString() + "bytes";
            }
            return StrFileSize;
        }
        //文件种类
        public string Fileclass(string filePath)
        {
            System.IO.FileInfo FileInfo = new FileInfo(filePath);
            string FileClass = FileInfo.Extension;//返回文件的扩展名
            return FileClass;
        }

        //连接字符转日期格式化
        public string DateFormatStr(string str)
        {
            StringBuilder NewStr = (new StringBuilder(str));
            // Only the colons at index 4 and 7 in an EXIF date are replaced, turning "2010:05:03
            // 12:00:00" into "2010-05-03 12:00:00" while the time colons stay.
            NewStr.Replace(":", "-", 4, 1);
            NewStr.Replace(":", "-", 7, 1);
            // ToDateTime throws if the text cannot be parsed; the EXIF value's trailing null
            // character is allowed.
            DateTime DateTime = System.Convert.ToDateTime(NewStr.ToString());
            string FormatStr = DateTime.ToString("yyyy-MM-dd HH:mm:ss");
            return FormatStr;
        }
        //下位下拉框日期格式化
        public string DateFormat(string str,ComboBox CB)
        {
            DateTime DateTime = System.Convert.ToDateTime(str);
            // The combo box text is used directly as the DateTime format pattern.
            string FormatStr = DateTime.ToString(CB.Text);
            return FormatStr;
        }
    }
}
