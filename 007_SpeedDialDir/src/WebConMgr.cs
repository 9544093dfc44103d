/*
 * Talks HTTP to a device's web interface at a given IP address: it fetches pages, uploads a
 * directory file and posts form commands that read, create and update speed dial entries. The user
 * name and password stored through the setters are attached by setHttpRequestCredentials to each
 * request that calls it, so they must be set before those calls. Most form commands follow one
 * path: an Encode method builds the percent-encoded body, MakeBaseHttpRequest builds a request
 * with fixed browser-like headers, and POST sends the body and reads the reply. Failures come back
 * as null, as text starting with "Error:", or as message boxes, depending on the method.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Windows.Forms;

namespace SpeedDialDir
{
    public class WebConMgr
    {
        /// <summary>
        /// Kept until replaced. Both this and the password must be non-empty for credentials to be
        /// sent at all.
        /// </summary>
        private string userName;
        private string password;

        public void setUserName(string _userName)
        {
            userName = _userName;
        }

        public void setPassword(string _password)
        {
            password = _password;
        }

        /// <summary>
        /// Request a CSV File from the specified IP address directly
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public string HttpGetCsvFile(string ipAddress)
        {
            // Expect100Continue is a process-wide ServicePointManager setting, so this line
            // affects every later request in the process, not only this one; every method here
            // sets it before creating its request.
            ServicePointManager.Expect100Continue = false;
            // ipAddress is placed into the URI as given, so a malformed value makes the Uri
            // constructor throw before any request is made.
            Uri uri = new Uri("http://" + ipAddress + "/a_directoryimportexport.htm");
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
            setHttpRequestCredentials(webRequest);
            // Set Request Method.  
            webRequest.Method = "GET";
            // Redirects are not followed; a redirect reply is not chased to its target.
            webRequest.AllowAutoRedirect = false;
            // This Accept value is replaced by the longer list set a few lines below, and only
            // that one is sent.
            webRequest.Accept = "*/*";
            webRequest.Referer = "http://" + ipAddress + "/";

            // Set a MIME type in the Accept property of the request object   
            webRequest.Accept = "image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-shockwave-flash, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, application/x-ms-application, application/x-ms-xbap, application/vnd.ms-xpsdocument, application/xaml+xml, */*";

            // Set user agent  
            webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727; .NET CLR 3.0.4506.2152; .NET CLR 3.5.30729; InfoPath.2)";
            webRequest.KeepAlive = true;
            webRequest.Headers.Add("Accept-Encoding: gzip, deflate\r\n");
            // Get the Response from the SERVER  
            try
            {
                // Error statuses such as 401 raise WebException from GetResponse rather than
                // returning a response.
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse == null) { return null; }
                StreamReader sr = new StreamReader(webResponse.GetResponseStream());
                // Read the response from the server  
                return sr.ReadToEnd().Trim();
            }
            catch (WebException ex)
            {
                // This exception handling is for first time usage to skip 
                // the 401 Unauthorized error code.
                if (ex.Message.Contains("Unauthorized") == false)
                {
                    // A 401 is recognized by the exception text containing "Unauthorized"; that
                    // case shows no box and falls through to the final return, so the caller gets
                    // null either way and only the box tells the cases apart.
                    MessageBox.Show(ex.Message, "HttpPost: Response error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Get a response string of the speed dial page.
        /// User listed directory entries.
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public string HttpGetSpeedDialEntries(string ipAddress)
        {
            ServicePointManager.Expect100Continue = false;
            // Same request pattern as HttpGetCsvFile but for the speed dial page, with an
            // Accept-Language header added; the page body comes back trimmed, or null on failure.
            Uri uri = new Uri("http://" + ipAddress + "/a_sites.htm");
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
            setHttpRequestCredentials(webRequest);
            // Set Request Method.  
            webRequest.Method = "GET";
            webRequest.AllowAutoRedirect = false;
            webRequest.Accept = "*/*";
            webRequest.Referer = "http://" + ipAddress + "/";

            // Set user agent  
            webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727; .NET CLR 3.0.4506.2152; .NET CLR 3.5.30729; InfoPath.2)";
            webRequest.KeepAlive = true;
            webRequest.Headers.Add("Accept-Language:en-us\r\n");
            webRequest.Headers.Add("Accept-Encoding: gzip, deflate\r\n");
            // Get the Response from the SERVER  
            try
            {
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse == null) { return null; }
                // The reader is disposed after the body is read, whether or not reading throws.
                using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                // Read the response from the server  
                return sr.ReadToEnd().Trim();
            }
            catch (WebException ex)
            {
                // This exception handling is for first time usage to skip 
                // the 401 Unauthorized error code.
                if (ex.Message.Contains("Unauthorized") == false)
                {
                    MessageBox.Show(ex.Message, "HttpPost: Response error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }

            return null;
        }

        

        /// <summary>
        /// ipaddress: specify IP address of target system.
        /// data: String for csv file. 
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public string HttpPost(string ipAddress, string data, string fileName)
        {
            ServicePointManager.Expect100Continue = false;
            // The upload target for the directory file; the Referer below names the import page
            // the form comes from.
            Uri uri = new Uri("http://" + ipAddress + "/a_exportdirectoryasabk.cgi");

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
            setHttpRequestCredentials(webRequest);
            // Set Request Method  
            webRequest.Method = "POST";
            webRequest.AllowAutoRedirect = false;
            // Set a MIME type in the Accept property of the request object   
            webRequest.Accept = "image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-shockwave-flash, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, application/x-ms-application, application/x-ms-xbap, application/vnd.ms-xpsdocument, application/xaml+xml, */*";
            webRequest.Referer = "http://" + ipAddress + "/a_directoryimportexport.htm";

            // Set user agent  
            webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727; .NET CLR 3.0.4506.2152; .NET CLR 3.5.30729; InfoPath.2)";
            webRequest.KeepAlive = true;
            webRequest.Headers.Add("Accept-Language:en-us\r\n");
            webRequest.Headers.Add("Accept-Encoding: gzip, deflate\r\n");
            webRequest.Headers.Add("Cache-Control: no-cache\r\n");
            // The boundary in this header must match the delimiter lines used to build the body
            // below.
            webRequest.ContentType = "multipart/form-data; boundary=---------------------------7d914e5c0452\r\n";

            // Set Http Form Body
            string file = "form-data; name=\"file\"; filename=\"" + fileName + "\"\r\n";
            // The body is a hand-built multipart form with three parts: a file part named fileName
            // holding data, an uploadbutton field and an errorhtmfile field.
            string boundary = "---------------------------7d914e5c0452\r\n";
            string start = "Content-Disposition: " + file;
            string startType = "Content-Type: application/vnd.ms-excel\r\n\r\n";
            string uploadButton = "--" + boundary + "Content-Disposition: form-data; name=\"uploadbutton\"\r\n\r\n";
            // Holds the uploadbutton value, then opens the errorhtmfile part.
            string errorHtm = "Import Directory\r\n--" + boundary + "Content-Disposition: form-data; name=\"errorhtmfile\"\r\n\r\n";
            // Holds the errorhtmfile value, then the closing delimiter of the form.
            string end = "a_directoryimportexport.htm?result=failed\r\n-----------------------------7d914e5c0452--";

            // Example: with fileName "d.csv" and data "a,b", the body begins with the delimiter
            // line, then Content-Disposition with filename="d.csv", the Content-Type line and a
            // blank line, then "a,b" and CRLF, then the uploadbutton part and the errorhtmfile
            // part.
            string postData = "--" + boundary +
                start +
                startType +
                data + "\r\n" +
                uploadButton +
                errorHtm +
                end + "\r\n";

            // Convert to byte array before putting into the request; UTF-8 keeps names that are not
            // ASCII.
            byte[] byteArray = Encoding.UTF8.GetBytes(postData);
            // A failed write is reported in a box (except for 401) but does not stop the method;
            // it still goes on to read a response below.
            Stream writer = null;
            try
            {
                // Indicate the number of bytes sent in the request
                webRequest.ContentLength = byteArray.Length;

                // Get request stream and write to it      
                writer = webRequest.GetRequestStream();
                writer.Write(byteArray, 0, byteArray.Length);
            }
            catch (WebException ex)
            {
                // This exception handling is for first time usage to skip 
                // the 401 Unauthorized error code.
                if (ex.Message.Contains("Unauthorized") == false)
                {
                    MessageBox.Show(ex.Message, "HttpPost: Request error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                if (writer != null) writer.Close();
            }

            // Get the response object
            try
            {
                // Unlike the GET methods, response errors come back as text: "Error:" plus the
                // message, or "Authorization failure" when that message mentions Unauthorized.
                WebResponse webRes = webRequest.GetResponse();
                if (webRes == null) { return null; }
                using (StreamReader sr = new StreamReader(webRes.GetResponseStream()))
                // Get details from the response object
                return sr.ReadToEnd().Trim();
            }
            catch (WebException ex)
            {
                if (ex.Message.Contains("Unauthorized") == false)
                {
                    return "Error:" + ex.Message;
                }
                else
                {
                    return "Authorization failure";
                }
            }
        }

        /// <summary>
        /// Parse a csv file line by line.
        /// </summary>
        /// <param name="_filepath"></param>
        /// <returns></returns>
        public char[] FileTrans(String _filepath)
        {
            // The buffer is pre-filled with repeating "---," groups and holds 10000 chars; a
            // longer file grows it to the file's length.
            char[] ch0 = new char[10000];

            for (int j = 0; j < 9996; j += 4)
            {
                ch0[j] = '-';
                ch0[j + 1] = '-';
                ch0[j + 2] = '-';
                ch0[j + 3] = ',';
            }


            FileStream aFile = null;
            try
            {
                // A missing path raises FileNotFoundException, which is an IOException and so
                // returns null below; access errors that are not IOExceptions reach the caller.
                aFile = new FileStream(_filepath, FileMode.Open);
                StreamReader sr = new StreamReader(aFile);
                // The buffer only grows, since the file's byte length is an upper bound on its
                // character count.
                if (aFile.Length > ch0.Length)
                    Array.Resize(ref ch0, (int)aFile.Length);

                // Read the entire file
                long j;
                long Total = aFile.Length;
                for (j = 0; j < aFile.Length; j++)
                {
                    // A file of multi-byte characters has fewer characters than bytes: the text
                    // ends where the reader does.
                    int c = sr.Read();
                    if (c < 0)
                    {
                        Total = j;
                        break;
                    }
                    ch0[j] = (char)c;
                }

                // One slot more than the characters read, for a '\0' terminator. Example: a
                // four-byte ASCII file "a,bc" gives a five-char array ending in '\0'; a UTF-8 byte
                // order mark counts in Length but is not returned by Read.
                char[] ch = new char[Total + 1];

                for (int i = 0; i < Total; i++)
                {
                    ch[i] = ch0[i];
                }
                ch[Total] = '\0';
                return ch;

            }
            catch (IOException e)
            {
                Console.Write("Exception found: " + e.Message);
                return null;
            }
            finally
            {
                // The FileStream is closed on every path, including the early return of null.
                if (aFile != null)
                    aFile.Close();
            }
        }

        /// <summary>
        /// HttpGetWriteSpeedDialEntry Write a SpeedDial Entry; website writeSpeedDial
        /// </summary>
        /// <param name="sitename"></param>
        /// <param name="sitefile"></param>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public string AddSpeedDialEntry(string sitename, string sitefile, string ipAddress)
        {
            // Adding goes through the same update command as changing an existing entry, not
            // through CreateSpeedDialEntry.
            return UpdateSpeedDialEntry(sitename, sitefile, ipAddress);
        }

        public string GetWebLocalDirectory(string ipAddress)
        {
            // Posted to the abk command CGI with a_directory.htm as the Referer.
            HttpWebRequest webRequest = MakeGetLocalDirectoryRequest(ipAddress);

            // Command 2 with a URL-encoded info element asking for the CONTACTS group with an
            // empty subgroup and search string; the XML reply is what ParseLocalDirXML reads.
            string data = "command=2&xml=%3Cinfo%20groupName%3D%22CONTACTS%22%20subgroupName%3D%22%22%20searchString%3D%22%22%20dsType%3D%22CONTACTS%22%20dsSubType%3D%22%22%3E%3C%2Finfo%3E";

            // Get details from the response object
            string postRes = POST(webRequest, data);

            // The trimmed reply, null, or "Error:" text from POST. WebLocalDirectory parses it as
            // is, and an "Error:" string, not being XML, yields an empty contacts list.
            return postRes;

        }
        //NEW version to handle adding new speed dial entries

        /// <summary>
        /// Write a SpeedDial Entry; website must be readWrite
        /// ---------------------------------------
        /// |  twopk.2.pbk/~>CONTACTS/~>null/~>/~> |
        /// ---------------------------------------
        /// csv is first file in sitenames
        /// </summary>
        /// <param name="sitenames"></param>
        /// <param name="sitefiles"></param>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public string BulkloadSpeedDialEntries(string[] sitenames, string[] sitefiles, string ipAddress)
        {
            // Encoded first, and this rewrites the caller's sitenames array in place with the
            // form-encoded names.
            string postData = EncodeBulkloadCommand(sitenames, sitefiles);

            HttpWebRequest webRequest = MakeUpdateSpeedDialRequest(ipAddress);
            // With no files the request carries no cookie; otherwise the selected-entry cookie
            // names the first file, unencoded.
            if ((sitefiles!=null) && (sitefiles.Length > 0))
            {
                webRequest.Headers.Add("Cookie: _menuStates=1; _currentPage=0%3Aa_makeacall.htm%7C1%3Aa_sites.htm%7C2%3Aa_systemstatus.htm%7C3%3Aa_sendamessage.htm%7C4%3Au_welcome.htm; _selectedEntryCookie=" + sitefiles[0]);

            }

            // Get details from the response object
            string postRes = POST(webRequest, postData);

            return postRes;
        }
        //OLD version to handle existing speed dial entries
        /// <summary>
        /// Write a SpeedDial Entry; website must be readWrite
        /// ---------------------------------------
        /// |  twopk.2.pbk/~>CONTACTS/~>null/~>/~> |
        /// ---------------------------------------
        /// </summary>
        /// <param name="sitename"></param>
        /// <param name="sitefile"></param>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public string UpdateSpeedDialEntry(string sitename, string sitefile, string ipAddress)
        {
            // Builds a one-entry selectedsite body, always in the CONTACTS layout.
            string postData = EncodeUpdateCommand(sitename, sitefile);

            HttpWebRequest webRequest = MakeUpdateSpeedDialRequest(ipAddress);
            // The cookie carries the raw file name while the body carries it escaped.
            webRequest.Headers.Add("Cookie: _menuStates=1; _currentPage=0%3Aa_makeacall.htm%7C1%3Aa_sites.htm%7C2%3Aa_systemstatus.htm%7C3%3Aa_sendamessage.htm%7C4%3Au_welcome.htm; _selectedEntryCookie=" + sitefile);

            // Get details from the response object
            string postRes = POST(webRequest, postData);

            return postRes;
        }


        /// <summary>
        /// Write a SpeedDial Entry; website must be readWrite
        /// </summary>
        /// <param name="sitename"></param>
        /// <param name="sitefile"></param>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public string CreateSpeedDialEntry(string sitename, string sitefile, string ipAddress)
        {
            // Create uses command 1 with an XML info element on the abk command CGI, whereas
            // update and bulkload post selectedsite to the update CGI.
            string postData = EncodeAddSpeedDialCommand(sitename, sitefile);
            HttpWebRequest webRequest = MakeAddSpeedDialRequest(ipAddress);
            webRequest.Headers.Add("Cookie: _menuStates=1; _currentPage=0%3Aa_makeacall.htm%7C1%3Aa_sites.htm%7C2%3Aa_systemstatus.htm%7C3%3Aa_sendamessage.htm%7C4%3Au_welcome.htm; _selectedEntryCookie=" + sitefile);

            // Get details from the response object
            string postRes = POST(webRequest, postData);

            return postRes;
        }

        /// <summary>
        /// Builds one selectedsite value listing every entry, separated by "%7C" ('|'), with no
        /// separator after the last one. The names are form-encoded in place, so the caller's
        /// array is modified, and sitefiles must be at least as long as sitenames.
        /// </summary>
        public string EncodeBulkloadCommand(string[] sitenames, string[] sitefiles)
        {
            int i;
            // An escaped copy of the file names; sitefiles itself stays raw for the ".abk" test
            // below.
            string[] files = new string[sitenames.Length];
            for (i = 0; i < sitenames.Length; i++)
            {
                // Form-encoded: spaces as '+', and '&', '%' and the like escaped; the files too.
                sitenames[i] = EncodeFormValue(sitenames[i]);
                files[i] = Uri.EscapeDataString(sitefiles[i]);
            }

            string postData = "selectedsite=";
            // Example: names ["A B", "C"] and files ["a.abk", "c.txt"] give "selectedsite=A+B" and
            // the CONTACTS fields for a.abk, then "%7C", then "C" and the LDAP fields for c.txt,
            // then the fixed tail.
            for (i = 0; i < sitenames.Length; i++)
            {
                // Only the last entry lacks the trailing "%7C", so n entries give n-1 separators.
                if (i == sitenames.Length - 1)
                {
                    // Contains is case-sensitive, so a file ending ".ABK" takes the LDAP layout.
                    // In the CONTACTS layout the file is the fifth field separated by the encoded
                    // "/~>"; in the LDAP layout it is the sixth, followed by the name and a fixed
                    // directory path.
                    if (sitefiles[i].Contains(".abk") == true)
                    {
                        postData = postData + sitenames[i] + "%2F%7E%3ECONTACTS%2F%7E%3Enull%2F%7E%3E%2F%7E%3E" + files[i] + "%2F%7E%3E%2F%7E%3E" + sitenames[i] + "%2F%7E%3E%2F%7E%3E";
                    }
                    else
                    {
                        postData = postData + sitenames[i] + "%2F%7E%3ELDAP%2F%7E%3Enull%2F%7E%3E%2F%7E%3E%2F%7E%3E" + files[i] + "%2F%7E%3E" + sitenames[i] + "%2F%7E%3E%2F%7E%3Eou%3Ddevices%2Cou%3Dreadimanager";
                    }

                }
                else
                {
                    if (sitefiles[i].Contains(".abk") == true)
                    {
                        postData = postData + sitenames[i] + "%2F%7E%3ECONTACTS%2F%7E%3Enull%2F%7E%3E%2F%7E%3E" + files[i] + "%2F%7E%3E%2F%7E%3E" + sitenames[i] + "%2F%7E%3E%2F%7E%3E%7C";
                    }
                    else
                    {
                        postData = postData + sitenames[i] + "%2F%7E%3ELDAP%2F%7E%3Enull%2F%7E%3E%2F%7E%3E%2F%7E%3E" + files[i] + "%2F%7E%3E" + sitenames[i] + "%2F%7E%3E%2F%7E%3Eou%3Ddevices%2Cou%3Dreadimanager%7C";
                    }
                }
            }

            // The fixed tail names the form button and the pages used after failure and success.
            postData = postData + "&sitesbuttonname=Speed_Dial&errorhtmfile=a_sites.htm%3Fresults%3Dfailed&htmfile=a_sites.htm";

            return postData;
        }
        public string EncodeUpdateCommand(string sitename, string sitefile)
        {
            string newSiteName = EncodeFormValue(sitename);
            // Same fields as a single ".abk" entry in EncodeBulkloadCommand, whatever the file's
            // extension.
            string postData = "selectedsite=" + newSiteName + "%2F%7E%3ECONTACTS%2F%7E%3Enull%2F%7E%3E%2F%7E%3E" + Uri.EscapeDataString(sitefile) + "%2F%7E%3E%2F%7E%3E" + newSiteName + "%2F%7E%3E%2F%7E%3E&sitesbuttonname=Speed_Dial&errorhtmfile=a_sites.htm%3Fresults%3Dfailed&htmfile=a_sites.htm";
            return postData;
        }

        public string EncodeAddSpeedDialCommand(string sitename, string sitefile)
        {
            // The name is escaped for the XML attribute, then for the form; spaces become "%20",
            // whereas the selectedsite forms use '+'.
            string newSiteName = EncodeXmlFormValue(sitename);
            // The file name goes through the same XML-then-form escaping as the display name,
            // since both sit inside attribute values.
            string postData = "command=1&xml=%3Cinfo%20entryId%3D%22" + EncodeXmlFormValue(sitefile) +
                "%22%20entryType%3D%22CONTACTS%22%20subEntryType%3D%22SINGLE%22%20displayName%3D%22" +
                newSiteName +
                "%22%20groupName%3D%22CONTACTS%22%20subgroupName%3D%22%22%20serverAddress%3D%22%22%20langId%3D%22%22%20englishName%3D%22" +
                newSiteName + "%22%3E%3C%2Finfo%3E";
            System.Diagnostics.Trace.WriteLine("DEBUG: update command is :" + postData);
            return postData;
        }

        /// <summary>A form value: spaces as '+', and '&amp;', '%' and the like escaped.</summary>
        public static string EncodeFormValue(string value)
        {
            // Example: "A&B C" gives "A%26B+C". A literal '+' is escaped to "%2B" first, so it is
            // not read back as a space.
            return Uri.EscapeDataString(value).Replace("%20", "+");
        }

        /// <summary>
        /// A value of an XML attribute sent in a form: escaped for XML, then for the form (spaces
        /// become "%20").
        /// </summary>
        public static string EncodeXmlFormValue(string value)
        {
            // Example: Tom & "Jo" becomes Tom &amp; &quot;Jo&quot; and then
            // Tom%20%26amp%3B%20%26quot%3BJo%26quot%3B.
            return Uri.EscapeDataString(System.Security.SecurityElement.Escape(value));
        }

        /// <summary>
        /// Shared CGI paths: update and bulkload post to this one; create and the directory query
        /// post to abkCommandCGI.
        /// </summary>
        private static string updateSpeedDialCGI = "a_updateselectedsites.cgi";
        private static string abkCommandCGI = "a_abkcommand.cgi";

        public HttpWebRequest MakeGetLocalDirectoryRequest(string ipAddress)
        {
            HttpWebRequest webRequest = MakeBaseHttpRequest(ipAddress, "POST", abkCommandCGI, "a_directory.htm");
            return webRequest;
        }

        /// <summary>
        /// The url argument only sets the Referer page. No body is written here, so POST must
        /// follow to send one.
        /// </summary>
        public HttpWebRequest MakeBaseHttpRequest(string ipAddress, string method, string cgi, string url)
        {
            ServicePointManager.Expect100Continue = false;
            Uri uri = new Uri("http://" + ipAddress + "/" + cgi);
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
            setHttpRequestCredentials(webRequest);
            webRequest.AllowAutoRedirect = false;
            webRequest.Method = method;
            webRequest.Accept = "image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-shockwave-flash, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, application/x-ms-application, application/x-ms-xbap, application/vnd.ms-xpsdocument, application/xaml+xml, */*";
            webRequest.Referer = "http://" + ipAddress + "/" + url;

            // Set user agent
            webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727; .NET CLR 3.0.4506.2152; .NET CLR 3.5.30729; InfoPath.2)";
            webRequest.KeepAlive = true;
            webRequest.Headers.Add("Accept-Language:en-us\r\n");
            webRequest.Headers.Add("Accept-Encoding: gzip, deflate\r\n");
            webRequest.Headers.Add("Cache-Control: no-cache\r\n");
            // The Encode methods produce bodies in this form-encoded format.
            webRequest.ContentType = "application/x-www-form-urlencoded";

            return webRequest;
        }

        /// <summary>
        /// Same request as the four-argument overload but with a_sites.htm as the fixed Referer.
        /// </summary>
        public HttpWebRequest MakeBaseHttpRequest(string ipAddress, string method, string cgi)
        {
            ServicePointManager.Expect100Continue = false;
            Uri uri = new Uri("http://" + ipAddress + "/" + cgi);
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
            setHttpRequestCredentials(webRequest);
            webRequest.AllowAutoRedirect = false;
            webRequest.Method = method;
            webRequest.Accept = "image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-shockwave-flash, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, application/x-ms-application, application/x-ms-xbap, application/vnd.ms-xpsdocument, application/xaml+xml, */*";
            webRequest.Referer = "http://" + ipAddress + "/" + "a_sites.htm";

            // Set user agent
            webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727; .NET CLR 3.0.4506.2152; .NET CLR 3.5.30729; InfoPath.2)";
            webRequest.KeepAlive = true;
            webRequest.Headers.Add("Accept-Language:en-us\r\n");
            webRequest.Headers.Add("Accept-Encoding: gzip, deflate\r\n");
            webRequest.Headers.Add("Cache-Control: no-cache\r\n");
            webRequest.ContentType = "application/x-www-form-urlencoded";

            return webRequest;
        }

        /// <summary>
        /// Sets no credentials, so a device that requires a login answers with an error status and
        /// the method returns "Error:" with that message.
        /// </summary>
        public string TestConnect(string ipAddress)
        {
            ServicePointManager.Expect100Continue = false;

            Uri uri = new Uri("http://" + ipAddress + "/");
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);

            try
            {
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse == null) { return null; }
                using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                return sr.ReadToEnd().Trim();
            }
            catch (WebException ex)
            {
                return "Error:" + ex.Message;
            }
        }
        /// <summary>
        /// Zero for both fields is also what GetVersion returns when it cannot read a version.
        /// </summary>
        public struct VersionNumber
        {
            public int verMajor;
            public int verMinor;
        };

        public VersionNumber GetVersion(string ipAddress)
        {
            VersionNumber vn = new VersionNumber();
            vn.verMajor = 0;
            vn.verMinor = 0;
            ServicePointManager.Expect100Continue = false;
            Uri uri = new Uri("http://" + ipAddress + "/a_main.htm");
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
            setHttpRequestCredentials(webRequest);


            try
            {
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());
                    string result = sr.ReadToEnd().Trim();
                    sr.Close();
                    // Matches "systemsoftwareversion", then anything on the same line, " - ",
                    // digits, any one character, digits and any one character. Example: a page
                    // with "systemsoftwareversion ... - 4.2.1" gives major 4 and minor 2.
                    System.Text.RegularExpressions.Regex regver = new System.Text.RegularExpressions.Regex("systemsoftwareversion.* - (?<major>\\d+).(?<minor>\\d+).");
                    System.Text.RegularExpressions.Match matver = regver.Match(result);
                    // Any failure, from the request to the number conversion, leaves the version
                    // at 0.0.
                    if (matver.Length > 0)
                    {
                        try
                        {
                            vn.verMajor = Convert.ToInt32(matver.Groups["major"].ToString());
                            vn.verMinor = Convert.ToInt32(matver.Groups["minor"].ToString());
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (WebException)
            {
            }

            return vn;
        }


        public HttpWebRequest MakeAddSpeedDialRequest(string ipAddress)
        {
            HttpWebRequest webRequest = MakeBaseHttpRequest(ipAddress, "POST", abkCommandCGI);
            return webRequest;
        }


        public HttpWebRequest MakeUpdateSpeedDialRequest(string ipAddress)
        {
            HttpWebRequest webRequest = MakeBaseHttpRequest(ipAddress, "POST", updateSpeedDialCGI);
            return webRequest;
        }

        public string POST(HttpWebRequest webRequest, string str)
        {
            Stream writer = null;
            // Encoding.ASCII turns every non-ASCII character into '?', so bodies must arrive
            // already percent-encoded, as the Encode methods make them.
            byte[] byteArray = Encoding.ASCII.GetBytes(str);
            try
            {
                // Indicate the number of bytes sent in the request
                webRequest.ContentLength = byteArray.Length;

                // Get request stream and write to it      
                writer = webRequest.GetRequestStream();
                writer.Write(byteArray, 0, byteArray.Length);
            } catch (WebException ex)
            {
                // A failed write returns at once, unlike HttpPost, which goes on to read a
                // response; the finally block still closes the stream.
                return "Error:" + ex.Message;
            }
            finally
            {
                if (writer != null) writer.Close();
            }

            try
            {
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse == null) { return null; }
                using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                return sr.ReadToEnd().Trim();
            }
            catch (WebException ex)
            {
                // A 401 is not treated specially here and also comes back as "Error:" plus the
                // message.
                return "Error:" + ex.Message;
            }
        }

        public string SystemModel(string rsp)
        {
            string sysname = null;
            bool flg = rsp.Contains("var model = ");
            if (flg == true)
            {
                // Skips the 12-character marker and one more character, then takes the next 8.
                // Example: var model = "ABCD1234"; gives ABCD1234. Fewer than 8 characters after
                // that point makes Substring throw ArgumentOutOfRangeException, and a null rsp
                // throws on Contains.
                int pos = rsp.IndexOf("var model = ") + 13;
                int sz = 8;
                sysname = rsp.Substring(pos, sz);
            }
            // Null when the marker is absent.
            return sysname;
        }

        // Set HTTP Authorization
        public void setHttpRequestCredentials(HttpWebRequest webRequest)
        {
            if (webRequest != null)
            {
                // When either value is empty, no credentials are set and the request goes out
                // without them.
                if ((userName != null) && (userName.Length > 0) && (password != null) && (password.Length > 0))
                {
                    webRequest.Credentials = new NetworkCredential(userName, password);
                }
            }
        }
    }
}
