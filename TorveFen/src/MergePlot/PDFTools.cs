/*
 * Merges several PDF files into one output file, page by page, using iTextSharp's PdfCopy, and can
 * also delete a folder with all its contents. Failures are shown to the user as warning message
 * boxes owned by the given form. Both methods return false on failure instead of throwing. The
 * merge opens the output stream first, then the document, and then reads each source file in list
 * order.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MergePlot
{
    public static class PDFTools
    {
        /// <summary>
        /// Returns true only after every page of every listed file has been copied and the document
        /// has been closed.
        /// </summary>
        public static bool MergePDFFile(Form form, String fullFileName, List<String> pdfFiles)
        {
            Document document = new Document();
           
            PdfCopy writer = null;
            FileStream stream = null;
            bool flag = false;
            // FileMode.Create overwrites any existing file with this name. An IOException here,
            // such as when another program holds the file open, shows the file-in-use warning.
            try
            {
                //合并打印pdf文件
                writer = new PdfCopy(document, stream = new FileStream(fullFileName, FileMode.Create));
                flag = true;
            }
            catch (IOException ioe)
            {
                MessageBox.Show(form, "文件被占用，请关闭后重新打印。", "警告消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            catch (ArgumentException ae)
            {
                MessageBox.Show(form, "合并打印文件名不合法，其中不能含有下列任何字符，请修改后打印！\n\\ / : * ? \\\" < > | ", "警告消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            catch (Exception e)
            {
                MessageBox.Show(form,e.Message,  "警告消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
             }
            if (flag)
            {
                document.Open();
                PdfReader reader = null;
                try
                {
                    foreach (String pdfFile in pdfFiles)
                    {
                        reader = new PdfReader(pdfFile);
                        //一共有多少页
                        int n = reader.NumberOfPages;

                        // PdfReader page numbers start at 1, so the loop runs from 1 to n
                        // inclusive; a 3-page file imports pages 1, 2 and 3.
                        for (int j = 1; j <= n; j++)
                        {
                            PdfImportedPage page = writer.GetImportedPage(reader, j);
                            writer.AddPage(page);
                        }
                        // Each reader is closed once its pages are copied, so only one source file
                        // is open at a time.
                        reader.Close();
                    }
                    // Closing the document finishes writing the merged file.
                    document.Close();
                }
                catch (Exception e)
                {
                    // A missing or damaged sheet file stops the merge; the files are released.
                    reader?.Close();
                    stream.Close();
                    MessageBox.Show(form, e.Message, "警告消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            else
            {
                MessageBox.Show(form, "系统发生未知错误，操作失败。", "警告消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return flag;
        }
        //删除文件夹
        public static bool DeleteDirectory(Form form,  string path)
        {
            try
            {
                // Removes the folder and everything inside it. Any failure, including a missing
                // path, returns false without showing a message.
                Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(path, Microsoft.VisualBasic.FileIO.DeleteDirectoryOption.DeleteAllContents);
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
