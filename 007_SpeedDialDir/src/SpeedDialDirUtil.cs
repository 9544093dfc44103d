/*
 * Static helpers that validate and split speed dial address strings, with no shared state. An
 * address is a dotted IPv4 address with an optional ':' and port, an IP and an extension joined by
 * '#', or an extension and an IP joined by '@'. Each Is...Format test pairs with the two Extract
 * methods for the same separator. IpAddressCheck and ExtensionCheck can then validate the pieces.
 */
using System;
using System.Windows.Forms;


namespace SpeedDialDir
{
	/// <summary>
	/// Helpers for validating and splitting speed dial addresses.
	/// </summary>
	public class SpeedDialDirUtil
	{
		public enum SpeeddialDir_HDXRelease
		{
			SpeedDialDirConst_Dir_PriorCanyonRelease = 0,
			SpeedDialDirConst_Dir_CanyonOrUpperRelease = 1
		}

		public enum SpeeddialDir_AddrFormat
		{
			SpeedDialDirConst_Addr_PlainIP = 0,
			SpeedDialDirConst_Addr_IPPoundExt = 1,
			SpeedDialDirConst_Addr_ExtAtIP = 2
		}

		public static bool IpAddressCheck(string _ipAddress)
		{
			char[] charArr = _ipAddress.ToCharArray(0, _ipAddress.Length);
			int previousDotIndex = 0;
			int nextDotIndex = 0;
			int length = charArr.Length;
			bool bInRange = true;
			int count = 0;
			bool bIpv6 = false;

			try
			{
				for(int i=0; i<length; i++)
				{
					if(charArr[i]=='.')
					{						
						previousDotIndex = nextDotIndex;
						nextDotIndex = i+1;
						int N = Convert.ToInt32(_ipAddress.Substring(previousDotIndex, i-previousDotIndex));
						// Parts must be 0 to 255.
						bInRange = bInRange && (N<256 && N>=0);
						count++;
					}
					else if(charArr[i]==':')
					{
						previousDotIndex = nextDotIndex;
						nextDotIndex = i+1;
						int N = Convert.ToInt32(_ipAddress.Substring(previousDotIndex, i-previousDotIndex));
						bInRange = bInRange && (N<256 && N>=0);
						count++;
						bIpv6 = true;
					}
					else if(i==length-1 && bIpv6==false)	// last character of an ipv4 address
					{
						previousDotIndex = nextDotIndex;						
						int N = Convert.ToInt32(_ipAddress.Substring(previousDotIndex, i-previousDotIndex+1));
						bInRange = bInRange && (N<256 && N>=0);
					}
					else if(i==length-1)	// last character of an ipv6 address
					{
						if(bIpv6)
						{
							previousDotIndex = nextDotIndex;
							int N = Convert.ToInt32(_ipAddress.Substring(previousDotIndex, i-previousDotIndex+1));
							bInRange = bInRange && (N>0);
						}
					}
				}

				// Three dots, plus one ':' before a port when there is one; any other count fails.
				return (bInRange && (bIpv6 ? count==4 : count==3));
			}
			catch
			{
				// Empty or non-numeric segments, or values past int range, make Convert.ToInt32
				// throw, so the check fails here.
				return false;
			}
			
		}


		public static bool ExtensionCheck(string ext)
		{
			bool bIsValid = false;
			// Only null and empty fail; any non-empty text is accepted, digits or not.
			if(ext!=null && ext.Length>0)
			{
				bIsValid = true;
			}
			return bIsValid;
		}

		public static bool IsIPPoundExtFormat(string addr)
		{
			bool bIsIPPoundExt = false;
			if(addr!=null && addr.Length>0)
			{
				// search for the index of the last occurrence of '#'
				int indexOfChar = addr.LastIndexOf('#');
				// if present
				if(indexOfChar>0 && indexOfChar<addr.Length)
				{
					// The index must exceed 0, so a leading '#' or none at all (-1) fails; a
					// trailing '#' still passes and leaves an empty extension.
					bIsIPPoundExt = true;
				}
			}
			return bIsIPPoundExt;
		}

		public static string ExtractIPFromIPPoundExtFormatStr(string addr)
		{
			string[] parts = addr.Split('#');
			// Split always yields at least one element, so this returns the text before the first
			// '#', or the whole string if there is none.
			if(parts.Length>0)
			{
				return parts[0];
			}

			return null;
		}

		
		public static string ExtractExtFromIPPoundExtFormatStr(string addr)
		{
			string[] parts = addr.Split('#');
			// With several '#', only the text between the first two is returned.
			if(parts.Length>1)
			{
				return parts[1];
			}
			return null;
		}


		public static bool IsExtAtIPFormat(string addr)
		{
			bool bIsValidExtAtIPFormat = false;
			if(addr!=null && addr.Length>0)
			{
				// search for the index of the last occurrence of '@'
				int indexOfChar = addr.LastIndexOf('@');
				// if present
				if(indexOfChar>0 && indexOfChar<addr.Length)
				{
					// Same rule as the '#' test: the '@' must be present and not first.
					bIsValidExtAtIPFormat = true;
				}
			}
			return bIsValidExtAtIPFormat;
		}

		public static string ExtractIPFromExtAtIPFormatStr(string addr)
		{
			string[] parts = addr.Split('@');
			if(parts.Length>1)
			{
				return parts[1];
			}
			
			return null;			
		}

		public static string ExtractExtFromExtAtIPFormatStr(string addr)
		{
			string[] parts = addr.Split('@');
			// The extension is the text before the first '@', or the whole string when there is
			// none.
			if(parts.Length>0)
			{
				return parts[0];
			}
			return null;
		}
		
	}	
}
