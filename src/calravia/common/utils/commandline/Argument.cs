using System;
using System.Linq;
using System.Text;

using calravia.common.Exceptions;
using calravia.common.utils;

using System.Net;

namespace calravia.common.utils.commandline
{
	/// <summary>
	/// Questa classe permette di astrarre il concetto di argomento da riga di comando.
	/// 
	/// Un argomento può essere caratterizzato dalle variabili: 
	///     ArgType (tipo dell'argomento)
	///     Alias (chiave di ricerca dell'argomento, nel caso in cui si consenta
	///     l'impostazione di un valore di default affinchè sia possibile verificare se esiste
	///     mensionata da apposita chiave di lettura nel file di configurazione xml)
	///     
	///     ArgValExpected è il numero di valori attesi dall'argomento
	///     
	///     Description è la descrizione dell'argomento (viene usata per la stampa della usage)
	/// </summary>
	public class Argument
	{
		/// <summary>
		/// Every alias must begin with this prefix. The parser also uses it to tell where a value
		/// list ends and the next option starts.
		/// </summary>
		public const string ARG_ALIAS_PREFIX = "/";
		public const string ARG_VALUES_SEPARATOR = ",";

		/// <summary>
		/// Valori di supporto dipendenti dalla tipologia dell'argomento; l'impostazione
		/// del valore deve essere fatta, sulla base dell'effettivo valore di ArgType,
		/// usando il metodo set value in modo da mantenere i valori coerenti tra loro.
		/// </summary>
		bool valBool;
		int valInt;
		string valStr;
		string[] valArrStr;

        public ArgumentType ArgType { get; private set; }
        public string Alias { get; private set; }
        public string AliasDefaultKey { get; private set; }
        public bool IsMandatory { get; private set; }
        public ArgumentValueExpected ArgValExpected { get; private set; }
        /// <summary>
        /// E' false se il valore dell'argomento non è stato impostato (significa che
        /// l'argomento non è stato specificato a riga di comando).
        /// 
        /// Quando valorizzato fornisce un'indicazione dell'esito dell'impostazione,
        /// ma non ne garantisce l'ottenimento -- mancato recupero del dato per problemi come
        /// mancata associazione del nodo nel file xml da cui recuperare lo stesso!
        /// Per verificare tali condizioni, accedere ai valori tramite i relativi
        /// metodi getter.
        /// </summary>
        public bool IsArgValueSet { get; private set; }
        public string Description { get; private set; }
		
		/// <summary>
		/// alias must be non-null and start with "/", otherwise ExpectedArgumentWithPrefix is thrown. The
		/// alias also forms the XML default key, e.g. "/port" gives "resource/DefaultVal/port".
		/// </summary>
		public Argument (ArgumentType argType,
						 string alias,
                         bool isMandatory,
						 ArgumentValueExpected argValExpected,
						 string descr)
		{
			// Verifica del prefisso dell'alias
			ArgType = argType;
			if (alias.StartsWith(ARG_ALIAS_PREFIX))
				Alias = alias;
			else
                throw new BTException((int)ArgumentErrorCodes.ExpectedArgumentWithPrefix, ARG_ALIAS_PREFIX, typeof(ArgumentErrorCodes));
            
			AliasDefaultKey = "resource/DefaultVal"+alias;
            IsMandatory = isMandatory;
			ArgValExpected = argValExpected;
			Description = descr;

			IsArgValueSet = false; // valore da impostare successivamente, in funzione
							   // dell'effettivo comando ricevuto
		}

        /// <summary>
        /// Imposta il valore dell'argomento tenendo conto del valore atteso.
        /// 
        /// dopo aver impostato restituisce il prossimo indice che identifica il prossimo argomento da parsificare
        /// nell'array degli argomenti passato come parametro
        /// 
        /// Restituisce l'indice successivo!!
        /// 
        /// </summary>
        /// <param name="allArgs"></param>
        /// <param name="indexCurrArgParsed"></param>
        /// <param name="defaultXMLValue"></param>
        /// <returns></returns>
        public int setValue(string[] allArgs, int indexCurrArgParsed, XmlPropertiesFileParser defaultXMLValue)
		{
			// i starts on the slot after the alias and advances once per consumed value, so the
			// return value is where the caller resumes. Example: {"/n","5","/x"} from index 0 with
			// ONE_MANDATORY returns 2.
			int i = indexCurrArgParsed +1;
			switch (ArgValExpected)
			{
				// A flag with no value: BOOLEAN becomes true, and any other type takes its value
				// from the XML default.
				case ArgumentValueExpected.NONE :
					if (ArgType == ArgumentType.BOOLEAN)
						valBool = true;
					else
                    {
                        setValue(defaultXMLValue);
                    }
					break;
				case ArgumentValueExpected.ONE_MANDATORY :
					// Controllo esistenza argomento da impostare per il comando ricevuto
					if (i >= allArgs.Length)
                        throw new BTException((int)ArgumentErrorCodes.ExpectedMandatoryValueForArgument, Alias, typeof(ArgumentErrorCodes));
                    setValue(allArgs[i++]);
                    break;

                // A following token that starts with "/" is never taken as the value, so a value
                // beginning with "/" cannot be given here.
                case ArgumentValueExpected.ONE_OPTIONAL:
                    /* se l'argomento successivo inizia per il carattere /
                     * vuol dire che non è specificato il valore dell'argomento corrente,
                     * pertanto uso il valore di default!
                     * */
                    if ((i >= allArgs.Length) || allArgs[i].StartsWith(ARG_ALIAS_PREFIX))
                        setValue(defaultXMLValue);
                    else
                        setValue(allArgs[i++]);
                    break;

                    //Non c'e' il default in questo caso !!!!
				case ArgumentValueExpected.ONE_OR_MORE :
                    // With no token left this throws. If the next token is already an alias, the
                    // loop adds nothing and the value becomes an empty array that still counts as
                    // set.
                    if (i >= allArgs.Length)
                        throw new BTException((int)ArgumentErrorCodes.ExpectedMandatoryValueForArgument, Alias, typeof(ArgumentErrorCodes));

                    System.Collections.ArrayList argVals = new System.Collections.ArrayList();

                    // Cerco la fine del value(len+1) per gestire la lettura degli array con spazio tra gli elementi
                    while (i < allArgs.Length && !allArgs[i].StartsWith(ARG_ALIAS_PREFIX))
                    {  
                        // Only trailing commas are removed, so {"a,","b"} gives {"a","b"} while a
                        // single token "a,b" stays one element.
                        argVals.Add(allArgs[i++].TrimEnd(ARG_VALUES_SEPARATOR.ToCharArray())); //il trim è per eliminare eventuali virgole finali
                    }
                    // This fills only the array slot, which getValueStrArr returns solely for
                    // STRING_ARRAY arguments.
                    valArrStr = (string[])argVals.ToArray(typeof(string));

            		break;

				default :
                    throw new BTException((int)ArgumentErrorCodes.InternalError, "setValue with " + ArgValExpected, typeof(ArgumentErrorCodes));
			}

			// Reached only when no branch threw, so a failed parse leaves the argument unset.
			IsArgValueSet = true;
			return i;
		}

        /// <summary>
        /// Imposta il valore di default.
        /// 
        /// Pensato per essere usato nel costruttore.
        /// </summary>
        /// <param name="defaultXMLValue"></param>
        public void setValueDefault(XmlPropertiesFileParser defaultXMLValue)
        {
            // Unlike the array-based setValue, this does not touch IsArgValueSet. The getters keep
            // rejecting the argument until it is set from the command line.
            setValue(defaultXMLValue);
        }

		/// <summary>
		/// Each getter requires the argument to be set and the requested type to equal ArgType;
		/// either failure throws.
		/// </summary>
		public int getValueInt()
		{
			if (! IsArgValueSet)
                throw new BTException((int)ArgumentErrorCodes.ExpectedArgumentSet, Alias, typeof(ArgumentErrorCodes));

			if (ArgType != ArgumentType.INTEGER)
                throw new BTException((int)ArgumentErrorCodes.ExpectedIntegerArgument, "Cannot get value as integer; argument type is " + ArgType, typeof(ArgumentErrorCodes));

			return valInt;
		}

		public bool getValueBool()
		{
            if (!IsArgValueSet)
                throw new BTException((int)ArgumentErrorCodes.ExpectedArgumentSet, Alias, typeof(ArgumentErrorCodes));

			if (ArgType != ArgumentType.BOOLEAN)
                throw new BTException((int)ArgumentErrorCodes.ExpectedBooleanArgument, "Cannot get value as boolean; argument type is " + ArgType, typeof(ArgumentErrorCodes));

			return valBool;
		}

		public string getValueStr()
		{
            if (!IsArgValueSet)
                throw new BTException((int)ArgumentErrorCodes.ExpectedArgumentSet, Alias, typeof(ArgumentErrorCodes));

			if (ArgType != ArgumentType.STRING)
                throw new BTException((int)ArgumentErrorCodes.ExpectedStringArgument, "Cannot get value as string; argument type is " + ArgType, typeof(ArgumentErrorCodes) );

			return valStr;
		}

		public string[] getValueStrArr()
		{
            if (!IsArgValueSet)
                throw new BTException((int)ArgumentErrorCodes.ExpectedArgumentSet, Alias, typeof(ArgumentErrorCodes));

			if (ArgType != ArgumentType.STRING_ARRAY)
                throw new BTException((int)ArgumentErrorCodes.ExpectedStringsArgument, "Cannot get value as string array; argument type is " + ArgType, typeof(ArgumentErrorCodes));

			return valArrStr;
		}

        /// <summary>
        /// Reads the default from the XML key built in the constructor. STRING_ARRAY has no XML
        /// default and is rejected.
        /// </summary>
        private void setValue(XmlPropertiesFileParser defaultXMLValue)
        {
            try
            {
                switch (ArgType)
                {
                    case ArgumentType.BOOLEAN:
                        // Called only for its exception. A missing node fails here and reaches the
                        // catch below before the typed read runs.
                        defaultXMLValue.GetProperty(AliasDefaultKey); // testa l'eccezione
                        valBool = defaultXMLValue.GetBoolProperty(AliasDefaultKey);
                        break;
                    case ArgumentType.INTEGER:
                        if (!Int32.TryParse(defaultXMLValue.GetProperty(AliasDefaultKey), out valInt))
                            throw new BTException((int)ArgumentErrorCodes.ExpectedIntegerArgument, "default value of " + AliasDefaultKey, typeof(ArgumentErrorCodes));
                        break;
                    case ArgumentType.STRING:
                        valStr = defaultXMLValue.GetProperty(AliasDefaultKey);
                        break;
                    default:
                        throw new BTException((int)ArgumentErrorCodes.InternalError, "setValue with " + ArgType, typeof(ArgumentErrorCodes));
                }
            }
            catch (BTException bte) // Le eccezioni BT vengono lanciate così come sono       
            {
                throw bte;
            }
            catch (Exception)
            {
                throw new BTException((int)ArgumentErrorCodes.ExpectedDefaultArgKey, AliasDefaultKey, typeof(ArgumentErrorCodes));
            }

        }

        private void setValue(string value)
        {
            switch (ArgType)
            {
                case ArgumentType.BOOLEAN:
                    valBool = XmlPropertiesFileParser.GetBoolPropertyValue(value);
                    break;
                case ArgumentType.INTEGER :
                    if (!Int32.TryParse(value, out valInt))
                        throw new BTException((int)ArgumentErrorCodes.ExpectedIntegerArgument, "setting value " + value, typeof(ArgumentErrorCodes));
                    break;
                case ArgumentType.STRING:
                    valStr = value;
                    break;
                default:
                    throw new BTException((int)ArgumentErrorCodes.InternalError, "setValue with " + ArgType, typeof(ArgumentErrorCodes));
            }
        }

		/// <summary>
		/// Metodo statico ausiliario di supporto al parser; restituisce il riferimento ad un oggetto
		/// argument eventualmente presente all'interno di un elenco noto, come ad esempio degli elenchi
		/// definiti come costanti di classe.
		/// </summary>
		/// <returns></returns>
		public static Argument findArgumentInArgList(string currArgAlias, Argument[] listArgs)
		{
			// This is an exact, case-sensitive match on the alias. The first match wins, and null
			// means no match.
			foreach(Argument arg in listArgs)
				if (arg.Alias.Equals(currArgAlias))
					return arg;

			return null;
		}
		
		/// <summary>
		/// Metodo statico di supporto al parser
		/// </summary>
		/// <param name="toolName"></param>
		/// <param name="listArgs"></param>
		/// <returns></returns>
		public static string usageArgumentList(string toolName, Argument[] listArgs)
		{
			// Optional aliases come first in brackets, then mandatory ones, e.g. "tool [/v] /in".
			// One OPTIONS entry per argument follows.
			StringBuilder sb = new StringBuilder();
			sb.Append(toolName);
			foreach (Argument arg in listArgs)
			{
                if (!arg.IsMandatory)
				    sb.Append(" [" + arg.Alias + "]");
			}
            foreach (Argument arg in listArgs)
            {
                if (arg.IsMandatory)
                    sb.Append(" " + arg.Alias);
            }
            sb.AppendLine();

			sb.AppendLine("  OPTIONS");
			foreach (Argument arg in listArgs)
			{
				sb.Append("    ");	
				switch (arg.ArgValExpected)
				{
					case ArgumentValueExpected.NONE :
                        sb.Append(arg.Alias);
						break;
					case ArgumentValueExpected.ONE_MANDATORY :
                        sb.Append(arg.Alias + " value");
						break;
					case ArgumentValueExpected.ONE_OPTIONAL :
                        sb.Append(arg.Alias + " [value]");
						break;
					case ArgumentValueExpected.ONE_OR_MORE :
						sb.Append(arg.Alias + " [value1, value2, ..., valueN]");
						break;
						
				}
                sb.Append(" - ");
                sb.AppendLine(arg.Description);
                sb.AppendLine();
            }
			return sb.ToString();
		}

        /// <summary>
        /// Any string with at least one ':' counts: "AA:BB" is true, "AABB" is false. An IPv6
        /// literal also contains ':' and so passes this test.
        /// </summary>
        public static bool isMACAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
                return false;

            var splittedAddr = address.Split(':');

            // Con l'introduzione del protocollo USB ora i file bin per l'usb possono specificare
            // la MAC che coincide con la stringa del DeviceHandle.
            if (splittedAddr.Length > 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Controlla se l'address passato rappresenta un indirizzo IP valido.
        /// </summary>
        /// <param name="address"></param>
        /// <returns>true se l'input è un IP valido, false altrimenti</returns>
        public static bool isIPAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
                return false;

            IPAddress ipAddr;

            // TryParse accepts both IPv4 and IPv6 text.
            return IPAddress.TryParse(address, out ipAddr);
        }

    }
}
