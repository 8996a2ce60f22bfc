/*
 * Translates a phrase through the XML language file named by the LanguageFile setting, and falls
 * back to the phrase itself when no single translation is found or anything fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace GarmeVia
{
    public class FENROBEXLocalization
    {
        public FENROBEXLocalization()
        {

        }
        public static string Localize(string QUERY)
        {
            IHost FenrobexHost = GarmeVia.FenrobexHost.GetHost;
            
            try
            {
                if (FenrobexEnviromentVarsEnum.LanguageFile.Value() == "DEFAULT") return QUERY;
                string fileName = Path.Combine(FenrobexFoldersEnum.LanguagesFolder.Value(), FenrobexEnviromentVarsEnum.LanguageFile.Value());
                XDocument XMLparser = XDocument.Load(fileName);
                List<XElement> PhrasesFile = new List<XElement>(XMLparser.Element("Language").Elements("Local"));
                // Only a unique match is used: no match or a duplicated def key leaves the query
                // untranslated. The file is reloaded on every call.
                if (PhrasesFile
                        .Where(data => data.Attribute("def").Value == QUERY)
                        .Count() == 1)
                {
                    return PhrasesFile
                            .Where(data => data.Attribute("def").Value == QUERY)
                                .First().Value;
                }
                return QUERY;
            }catch(Exception ex) {
                // Failures such as a missing file, or a Local element without a def attribute, are
                // reported to the host before the query is returned.
                FenrobexHost.ReportError(new ErrorReporter { ErrorCode = "LOCALIZATIONx01", ErrorDetails = ex.ToString(), ErrorMessage = "Error perfoming string localization" });
                return QUERY;
                    }
            
        }
    }
}
