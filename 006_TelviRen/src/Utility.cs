/*
 * Writes the SharpZipLib library, held as an embedded resource, into the application's startup
 * folder when no file of that name exists there yet.
 */
using System.Windows.Forms;
using System.IO;
using TelviRen.SkinHelper;

namespace TelviRen
{
    class Utility
    {
        public void SysAddZip()//添加压缩文件 与程序目录下
        {
            string path = Application.StartupPath + @"\";
            string file_name = "ICSharpCode.SharpZipLib.dll";

            if (!System.IO.File.Exists(path + file_name))
            {
                // FileMode.CreateNew throws if the file appears between the existence check and
                // this call.
                FileStream fs_zip = new FileStream(path + file_name, FileMode.CreateNew, FileAccess.Write);

                byte[] shove_zip_file = TelviRen.Properties.Resources.ICSharpCode_SharpZipLib;
                fs_zip.Write(shove_zip_file, 0, shove_zip_file.Length);
                fs_zip.Close();
            }
        }
    }
}
