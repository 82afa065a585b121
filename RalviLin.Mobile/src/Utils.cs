using System;
using System.IO;
namespace RalviLin.Mobile
{
	/// <summary>
	/// Classe di servizio generica
	/// </summary>
	public class Utils
	{
		/// <summary>
		/// Shared counter behind Id and ID; each read returns the current value and then increments
		/// it, so ids start at 1 and never repeat within the process.
		/// </summary>
		static int id=1;

		/// <summary>
		/// Utilizzata per creare gli id per le view
		/// </summary>
		/// <value>The identifier.</value>
		public static int Id {
			get {
				// Post-increment: the first read yields 1, the next 2, and so on. Not
				// synchronized, so concurrent reads from several threads could hand out the same
				// id.
				return id++;

			}
		}

		/// <summary>
		/// Utilizzata per creare gli id per le view
		/// </summary>
		/// <value>The identifier.</value>
		public static int ID {
			get {
				// Same counter as Id, so mixing the two properties still never yields duplicate
				// ids.
				return id++;
				
			}
		}


		/// <summary>
		/// Metodo che restituisce il percorso in cui saranno salvati i file
		/// </summary>
		/// <value>The default path.</value>
		public static string DefaultPath{
			get{
				// Every default settings path in DynVault is built on this folder, so changing it
				// moves where settings are read and written.
				return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments).ToString();
			}
		}

		/// <summary>
		/// Checks the default path.
		/// </summary>
		public static void CheckDefaultPath(){
			// Creates the folder only when missing; calling it again does nothing.
			if (!System.IO.Directory.Exists(Utils.DefaultPath)) {
				System.IO.Directory.CreateDirectory(Utils.DefaultPath);
			}
		}
		/// <summary>
		/// Metodo che converte un tipo string in int
		/// </summary>
		/// <param name="value">Value.</param>
		/// <returns>The integer.</returns>
		public static int GetInteger(string value){
			return GetInteger (value, 0);
		}
		/// <summary>
		/// Metodo che converte un tipo string in int
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="defa">Defa.</param>
		/// <returns>The integer.</returns>
		public static int GetInteger(string value, int defa){
			try{
				// Null or empty input returns the default without throwing; any other text that
				// fails to convert also returns the default from the catch.
				if (string.IsNullOrEmpty (value))
					return defa;
				else
					return Convert.ToInt32 (value);
			}catch(Exception){
				return defa;
			}
		}

		/// <summary>
		/// Metodo che converte un oggetto da string a float
		/// </summary>
		/// <param name="value">Value.</param>
		/// <returns>The float.</returns>
		public static float GetFloat(string value){
			return GetFloat (value, 0f);
		}
		/// <summary>
		/// Metodo che converte un oggetto da string  un float
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="defa">Defa.</param>
		/// <returns>The float.</returns>
		public static float GetFloat(string value, float defa){
			try{
				if (string.IsNullOrEmpty (value))
					return defa;
				else {
					// Commas become dots first, so "3,5" parses as 3.5. A value carrying both
					// separators, such as "1.234,5", becomes "1.234.5" and fails, returning the
					// default.
					value = value.Replace(",",".");
					System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture.Clone() as System.Globalization.CultureInfo;
					// The group separator is set to the same dot used as decimal point; the dot is
					// therefore read as the decimal point in "3.5".
					culture.NumberFormat.NumberGroupSeparator = ".";
					float val = float.Parse(value,culture);
					return val;
				}
			}catch(Exception){
				return defa;
			}
		}
		/// <summary>
		/// Metodo che converte un oggetto da string a decimal
		/// </summary>
		/// <param name="value">Value.</param>
		/// <returns>The decimal.</returns>
		public static decimal GetDecimal(string value){
			return GetDecimal (value, 0);
		}
		/// <summary>
		/// Metodo che converte un oggetto da string a decimal
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="defa">Defa.</param>
		/// <returns>The decimal.</returns>
		public static decimal GetDecimal(string value, decimal defa){
			try{
				if (string.IsNullOrEmpty (value))
					return defa;
				else {
					// Same normalization as GetFloat: "12,75" becomes "12.75" and parses as
					// 12.75m; anything unparsable returns defa.
					value = value.Replace(",",".");
					System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture.Clone() as System.Globalization.CultureInfo;
					culture.NumberFormat.NumberGroupSeparator = ".";
					decimal val = decimal.Parse(value,culture);
					return val;
				}
			}catch(Exception){
				return defa;
			}
		}
		/// <summary>
		/// Genera una timestamp che unisce data, ora, minuti e secondi
		/// </summary>
		public static string TimeStamp {
			get {
				// Uses UTC, not local time. Format is yyyyMMdd:HHmmss, for example
				// 20240305:071502.
				DateTime now = DateTime.UtcNow;
				return
					now.Year.ToString () +
					now.Month.ToString ().PadLeft (2, '0') +
					now.Day.ToString ().PadLeft (2, '0') + ":" +
					now.Hour.ToString ().PadLeft (2, '0') +
					now.Minute.ToString ().PadLeft (2, '0') +
					now.Second.ToString ().PadLeft (2, '0');
			}
		}
		
		/// <summary>
		/// Sets the scale.
		/// </summary>
		/// <value>The scale.</value>
		public static float Scale {
			// Must be set, typically to the display density, before any widget is built; until
			// then it is 0 and Dps returns 0 for every input.
			get;set;
		}
		/// <summary>
		/// Setta la dimensione di rendering della view
		/// </summary>
		/// <param name="dps">Dps.</param>
		/// <returns>The pixels.</returns>
		public static int Dps (int dps)
		{
			// Adding 0.5 before truncation rounds to nearest: with Scale 1.5, Dps(5) = (int)8.0 =
			// 8 and Dps(3) = (int)5.0 = 5.
			return (int)(dps*Scale+0.5f);
		}




		/// <summary>
		/// Format the specified value, rounding, decimals and decimalpoint.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="round">Round.</param>
		/// <param name="decimals">Decimals.</param>
		/// <param name="decimalpoint">If set to <c>true</c> decimalpoint.</param>
		public static string Format(decimal value, int round, int decimals, bool decimalpoint){
			decimal val=value;
			// decimals of -1 skips rounding and keeps every digit after the point; any other value
			// rounds to the round digit count.
			if(decimals>-1){
				val = Math.Round(value,round);
			}
			// Normalizes the decimal separator to a dot so the split below works whatever the
			// current culture prints.
			string element =val.ToString().Replace(",",".");
			int index = element.IndexOf('.');
			string append;
			string decimalValue="";
			if(index>=0){
				append = element.Substring(0,index);
				// Decimals are padded with zeros up to decimals, and only when decimals is at
				// least round; otherwise no fractional part is shown.
				if(decimals>0 && decimals>=round) decimalValue = element.Substring(index+1).PadRight(decimals,'0');
				if(decimals==-1) decimalValue = element.Substring(index+1);
			}else{
				append = element;
				if(decimals>=0){
					// An integer value with decimals 2 gets "00", so 5 formats as "5.00" or
					// "5,00".
					decimalValue = ("").PadRight(decimals,'0');
				}else{
					decimalValue = "";
				}
			}
			int count=0;
			element = "";
			string dp = ".";	
			// decimalpoint true means comma thousands and dot decimal, for example 1234567.5 with
			// round 1, decimals 1 gives "1,234,567.5"; false swaps them to "1.234.567,5".
			if(decimalpoint) dp = ",";
			if(append.Length>3){
				for(int i=append.Length-1;i>=0;i--){
					// Walks digits right to left and inserts a separator after every third digit
					// from the right, so "1234567" becomes "1,234,567"; a minus sign gets none.
					if(count==3 && append[i]!='-'){count=1;element=dp+element;}else count++;
					element = append.Substring(i,1)+element;
				}
				append = element;
			}
			
			
			// With no fractional part to show, only the integer part with thousands separators is
			// returned.
			if(decimals==0 || string.IsNullOrEmpty(decimalValue)) return append;
			if(decimalpoint)
				return append+"."+decimalValue;
			else
				return append+","+decimalValue;
			
		}
	}
}
