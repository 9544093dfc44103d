/*
 * Reads and writes camera registers (gain, red and blue gain, detail level, fine gain, version) as
 * integers over the text command channel held in the base class's api. Every accessor goes through
 * Read or Write. The first call to Read, Write or SubstituteApiCommandIfNeeded chooses which
 * read/write command pair to use, based on whether the api supports "pancamread". Read decodes a
 * two-hex-digit reply as a signed byte. Write succeeds only when the reply exactly echoes the
 * command sent.
 */
using System;
using System.Text.RegularExpressions;

namespace Dratavia.vertical
{
      public class PanasonicCamera : Camera
      {
            public const int MinGain = 0;
            public const int MaxGain = 10;
                      
            public const int MinRedGain = 0;
            public const int MaxRedGain = 255;
                      
            public const int MinBlueGain = 0;
            public const int MaxBlueGain = 255;
            
            public const int DtlLevelLow = 5;
            public const int DtlLevelHigh = 10;
            
            public const int MinFineGain = -128;
            public const int MaxFineGain = 127;

            /// <summary>
            /// Null means the command pair has not been chosen yet. detectSupportedApiCommands sets
            /// all four command fields together, so testing ReadCmd alone also covers WriteCmd.
            /// </summary>
            private String ReadCmd = null;
            /// <summary>
            /// Holds the read form that was not chosen; SubstituteApiCommandIfNeeded rewrites it
            /// into ReadCmd.
            /// </summary>
            private String ReadCmdToBeReplaced;
            private String WriteCmd = null;
            private String WriteCmdToBeReplaced;

            public PanasonicCamera(VsxApi a, int camNum)
                  : base(a, camNum)
            {  }

            public int GetGain()
            {
                  return Read("0107");
            }

            public void SetGain(int value)
            {
                  // The byte cast keeps only the low 8 bits, so 300 is sent as "2C" and -1 as
                  // "FF". Each setter writes the same byte to two registers, and the two Write
                  // results are ignored.
                  Write("0107", ((byte)value).ToString("X2"));
                  Write("917F", ((byte)value).ToString("X2"));
            }

            public int GetRedGain()
            {
                  // The red and blue gain registers are unsigned, 0..255.
                  int value = Read("003A");
                  // Masking undoes Read's sign extension, so -1 becomes 255 and -128 becomes 128.
                  // ERROR is returned unmasked.
                  return value == ERROR ? value : value & 0xFF;
            }

            public void SetRedGain(int value)
            {
                  Write("003A", ((byte)value).ToString("X2"));
                  Write("9092", ((byte)value).ToString("X2"));
            }

            public int GetBlueGain()
            {
                  int value = Read("003B");
                  return value == ERROR ? value : value & 0xFF;
            }

            public void SetBlueGain(int value)
            {
                  Write("003B", ((byte)value).ToString("X2"));
                  Write("9093", ((byte)value).ToString("X2"));
            }

            public int GetDtlLevel()
            {
                  return Read("0069"); 
            }

            public void SetDtlLevel(int value)
            {
                  Write("0069", ((byte)value).ToString("X2"));
                  Write("90A0", ((byte)value).ToString("X2"));
            }

            public int GetFineGain()
            {
                  return Read("117A"); 
            }

            public void SetFineGain(int value)
            {
                  Write("117A", ((byte)value).ToString("X2"));
                  // Negative fine gains go out in two's complement: -128 becomes "80", and Read
                  // turns it back into -128.
                  Write("9139", ((byte)value).ToString("X2"));
            }

            // Read camera version values (changes for every major, minor or revision camera version change)
            public int GetVersionMajor() 
            {
                  return Read("9004"); 
            }

            public int GetVersionMinor() 
            {
                  return Read("9005"); 
            }

            public int GetVersionRevision() 
            {
                  return Read("9006");
            }

            // Check if camera is connected and has valid values for gain
            public bool IsCameraReady()
            {
                  // Readiness here means only that one gain read got a matching reply.
                  if (ERROR == GetGain())
                  {
                        return false; // error
                  }
                  return true;  // ok
            }

            public int Read(String address)
            {
                  if (ReadCmd == null)
                  {
                        detectSupportedApiCommands();
                  }                  

                  // For example, with "pancamread 1" and "0107" the command is "pancamread 1
                  // 0107", and a reply of "pancamread 1 0107 1A" yields 26. The pattern is not
                  // anchored, so the echo may sit inside longer reply text.
                  string cmd = String.Format("{0} {1}", ReadCmd, address);
                  string pattern = cmd + " ([0-9a-fA-F][0-9a-fA-F])";

                  string response;
                  // Stays ERROR if SendAndWait returns false or the reply lacks the command
                  // followed by two hex digits.
                  int value = ERROR;

                  if (api.SendAndWait(cmd, cmd, 500, out response))
                  {
                        Match m = Regex.Match(response, pattern);
                        if (m.Success)
                        {
                              byte b = Byte.Parse(m.Groups[1].Value, System.Globalization.NumberStyles.HexNumber);

                              // The register is read as a signed byte, so values with the top bit
                              // set are negated: 0xFF gives -1 and 0x80 gives -128. This is what
                              // lets GetFineGain return -128..127.
                              if ((b & 0x80) == 0)
                              {
                                    value = b;
                              }
                              else
                              {
                                    value = b - 256;
                              }
                        }
                  }
                  return value;
            }

            public bool Write(String address, String value)
            {
                  if (ReadCmd == null)
                  {
                        detectSupportedApiCommands();
                  }
                  
                  string cmd = String.Format("{0} {1} {2}", WriteCmd, address, value);
                  // Unlike Read's pattern, this one is anchored, so any extra text in the reply
                  // makes the write count as failed.
                  string pattern = "^" + cmd + "$";

                  string response;
                  bool success = false;

                  if (api.SendAndWait(cmd, cmd, 500, out response))
                  {
                        Match m = Regex.Match(response, pattern);
                        if (m.Success)
                        {
                              success = true;
                        }
                  }
                  return success;
            }
            
            private void detectSupportedApiCommands ()
            {
                  // Whichever form is supported becomes the active pair, and the other form
                  // becomes the pair to be replaced.
                  if (api.IsCommandSupported("pancamread"))
                  {
                        ReadCmd = "pancamread 1";
                        WriteCmd = "pancamwrite 1";
                        ReadCmdToBeReplaced = "camera near pread";
                        WriteCmdToBeReplaced = "camera near pwrite";
                  }
                  else
                  {
                        ReadCmd = "camera near pread";
                        WriteCmd = "camera near pwrite";
                        ReadCmdToBeReplaced = "pancamread 1";
                        WriteCmdToBeReplaced = "pancamwrite 1";
                  }
            }

            public string SubstituteApiCommandIfNeeded(string cmd)
            {
                  if (ReadCmd == null)
                  {
                        detectSupportedApiCommands();
                  }
                  
                  // The read form is checked first. A command containing both read and write forms
                  // therefore has only its read form replaced, though Replace changes every
                  // occurrence of it.
                  if (cmd.IndexOf(ReadCmdToBeReplaced) >= 0)
                  {
                        return cmd.Replace(ReadCmdToBeReplaced, ReadCmd);
                  }
                  if (cmd.IndexOf(WriteCmdToBeReplaced) >= 0)
                  {
                        return cmd.Replace(WriteCmdToBeReplaced, WriteCmd);
                  }
                  // Commands that contain neither replaceable form, including those already using
                  // the chosen form, are returned unchanged.
                  return cmd;
            }
      }
}
