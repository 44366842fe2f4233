/*
 * Downloads a URL to a file with HttpClient, copying the response stream in 1024-byte chunks into
 * a newly created file and reporting progress as a whole percent of Content-Length. Any exception,
 * including a non-success HTTP status from EnsureSuccessStatusCode, makes it return false instead
 * of throwing.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace garsator.app.elsalin.Process
{
    public class DownLoadFileProcess
    {
        /// <summary>
        /// 下载文件 按照已经存在的进行下载.
        /// </summary>
        private static async Task<bool> DownloadFile(string url, FileInfo file, Action<byte> percentCallback)
        {
            try
            {
                HttpClient httpClient = new HttpClient();

                var response = await httpClient.GetAsync(url);
                response.EnsureSuccessStatusCode();

                var contentLength = response.Content.Headers.ContentLength;

                Stream contentStream = await response.Content.ReadAsStreamAsync();

                // 创建文件流并写入缓存的字节
                using (FileStream fileStream = file.Create())
                {
                    using (contentStream)
                    {
                        byte[] buffer = new byte[1024];
                        int readLength = 0; //记录已经下载的字节数
                        byte lastPercent = 0; //记录上一次下载百分比
                        int length;
                        while ((length = await contentStream.ReadAsync(buffer, 0, buffer.Length)) != 0)
                        {
                            readLength += length;
                            // With a Content-Length of 200000, after two 1024-byte reads
                            // 2048/200000*100 = 1.024 rounds to 1, which reaches lastPercent + 1
                            // and is reported. Without a Content-Length the quotient is null, and
                            // Convert.ToByte turns null into 0, so no progress is ever reported.
                            byte iPercent = System.Convert.ToByte((readLength / (double?)contentLength) * 100);
                            if (percentCallback != null && iPercent >= lastPercent + 1)
                            {
                                lastPercent = iPercent;
                                //已经比上次下载超过1%才报告给外界
                                percentCallback(iPercent);
                            }
                            fileStream.Write(buffer, 0, length);
                        }
                    }
                }

                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
