/*
 * Stateless static helpers for building a fixed SOAP header block, deleting matching files,
 * joining device directory paths, reading whole files, expanding IP patterns with ranges in the
 * last two parts, and converting files to and from Base64 in fixed-size chunks. getRange serves
 * only GetIpList.
 */
using System;
using System.Linq;
using System.Text;
using HP.ExtLib;
using System.IO;
using HP.ExtLib.ResourceManager;

namespace RegisterSusbHID
{
    internal class Util
    {
        /// <summary>
        /// The otp and soapenv prefixes are not declared in this block, so the envelope it is
        /// inserted into must bind them; each element sits on its own line.
        /// </summary>
        public static string GetSoapHeader()
        {
            StringBuilder header = new StringBuilder();

            header.AppendLine("<soapenv:Header>");
            header.AppendLine("<otp:otp_prt_header>");
            header.AppendLine("<otp:X-OTP>PIPPO</otp:X-OTP>");
            header.AppendLine("<otp:X-OTP-VERSION>PLUTO</otp:X-OTP-VERSION>");
            header.AppendLine("<otp:X-OTP-DEVICE_SERIAL>PAPERINO</otp:X-OTP-DEVICE_SERIAL>");
            header.AppendLine("</otp:otp_prt_header>");
            header.AppendLine("</soapenv:Header>");

            return header.ToString();
        }

        //
        // pass *.log to clean log files in the folder
        //
        public static void CleanFolder(string folder, string fileExtension)
        {
            // GetFiles matches only the folder's top level, so files in subfolders are kept; a
            // missing folder makes it throw.
            DirectoryInfo di = new DirectoryInfo(folder);
            FileInfo[] fileInfos = di.GetFiles(fileExtension);

            if (fileInfos.Length > 0)
            {
                foreach (FileInfo fileInfo in fileInfos)
                {
                    fileInfo.Delete();
                }
            }
        }

        public static string GetExtensibilityStoragePath(string path)
        {
            // No separator is inserted, so path must supply one unless the returned directory
            // already ends with one.
            return ExtDeviceInfo.GetDirectory(DirectoryPath.EXTENSIBILITY) + path;
        }


        public static string GetCustomerDataStoragePath(string path)
        {
            // Same concatenation rule, using the customer-settings directory.
            return ExtDeviceInfo.GetDirectory(DirectoryPath.CUSTOMER_SETTINGS) + path;
        }


        public static string ReadFileFromDisk(string fileName)
        {
            string incomingString = string.Empty;

            // StreamReader decodes as UTF-8 unless a byte-order mark says otherwise; FileMode.Open
            // throws if the file does not exist.
            using (StreamReader rdr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read)))
            {
                incomingString = rdr.ReadToEnd();
                rdr.Close();
            }
            return incomingString;
        }

        public static byte[] GetFileByteArray(string filePath)
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // The buffer is sized to the whole file and filled by one Read call;
                // Convert.ToInt32 throws for lengths above int.MaxValue.
                byte[] content = new byte[stream.Length];
                stream.Read(content, 0, Convert.ToInt32(stream.Length));
                stream.Close();
                return content;
            }
        }

        /// <summary>
        /// "10-20" gives [10, 20] and "7" gives [7, 7]; text after a second hyphen is ignored, and
        /// non-numeric parts make int.Parse throw.
        /// </summary>
        private static int[] getRange(string input)
        {
            int[] result = new int[2];

            if (input.Contains('-'))
            {
                result[0] = int.Parse(input.Split('-')[0]);
                result[1] = int.Parse(input.Split('-')[1]);
            }
            else
            {
                result[0] = int.Parse(input);
                result[1] = int.Parse(input);
            }

            return result;
        }

        public static string[] GetIpList(string ipList)
        {
            // Needs at least four dot-separated parts; the first two are copied as text.
            string[] ipv = ipList.Split('.');
            int[] range3 = getRange(ipv[2]);
            int[] range4 = getRange(ipv[3]);

            // Example: "x.y.1-2.10-12" gives 2 * 3 = 6 entries, x.y.1.10 through x.y.2.12, with
            // the last part varying fastest. An end below its start gives a zero or negative
            // count: zero yields an empty array, negative makes the allocation throw.
            int total_ip_count = (range3[1] - range3[0] + 1) * (range4[1] - range4[0] + 1);
            string[] result = new string[total_ip_count];

            int i = 0;
            for (int x = range3[0]; x <= range3[1]; x++)
            {
                for (int y = range4[0]; y <= range4[1]; y++)
                {
                    result[i] = ipv[0] + "." + ipv[1] + "." + x + "." + y;
                    i++;
                }
            }

            return result;
        }

        public static void EncodeFileBase64(string inputFile, string outputFile)
        {
            using (FileStream reader = File.Open(inputFile, FileMode.Open, FileAccess.Read))
            {
                // Output is ASCII with no line breaks, and append is false so an existing file is
                // overwritten.
                using (StreamWriter writer = new StreamWriter(outputFile, false, Encoding.ASCII))
                {
                    // Every 3 bytes encode to exactly 4 characters, so full chunks carry no
                    // padding and their texts join into one Base64 string.
                    byte[] ibuf = new byte[3 * 1024]; // must be a multiple of 3
                    int bytes = reader.Read(ibuf, 0, ibuf.Length);
                    while (bytes > 0)
                    {
                        writer.Write(Convert.ToBase64String(ibuf, 0, bytes));
                        bytes = reader.Read(ibuf, 0, ibuf.Length);
                    }
                    writer.Flush();
                    writer.Close();
                }
                reader.Close();
            }
        }

        public static void DecodeFileBase64(string inputFile, string outputFile)
        {
            using (FileStream reader = File.Open(inputFile, FileMode.Open, FileAccess.Read))
            {
                // File.Create overwrites any existing output file.
                using (FileStream writer = File.Create(outputFile))
                {
                    // Each 4 characters decode to 3 bytes, so a chunk decodes to at most 3072
                    // bytes; obuf is replaced by each decoded result.
                    byte[] ibuf = new byte[4 * 1024]; // must be a multiple of 4
                    int bytes = reader.Read(ibuf, 0, ibuf.Length);
                    byte[] obuf = new byte[3 * 1024];
                    while (bytes > 0)
                    {
                        obuf = Convert.FromBase64String(
                            Encoding.ASCII.GetString(ibuf, 0, bytes));
                        writer.Write(obuf, 0, obuf.Length);
                        bytes = reader.Read(ibuf, 0, ibuf.Length);
                    }
                    writer.Flush();
                    writer.Close();
                }
                reader.Close();
            }
        }

    }
}
