// Stand-in for the SOAP web service at http://soap.service.example/Webservice/index.php that the
// app's generated client (src/mobiledev/pelvavan/com/Reference.cs, class ValdeNo) calls. SOAP 1.1
// rpc/encoded: the request's method is the Body's first element (not the SOAPAction, which says
// #DtcList for DtcFile too); each answer is computed from the data files on every call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace StandIn.Web
{
    public class SoapService
    {
        public const string Host = "soap.service.example";
        public const string Path = "/Webservice/index.php";
        const string Tns = "http://soap.service.example/Webservice/index.php";
        const string SoapEnv = "http://schemas.xmlsoap.org/soap/envelope/";
        const string SoapEnc = "http://schemas.xmlsoap.org/soap/encoding/";
        const string Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        const string Xsd = "http://www.w3.org/2001/XMLSchema";

        readonly string dataDir;

        // Errors sent with SubmitError: the latest ticket number per Error_index.
        readonly Dictionary<string, int> errors = new Dictionary<string, int>();
        int errorCount;

        public SoapService(string dataDir)
        {
            this.dataDir = dataDir;
        }

        public Response Handle(byte[] body)
        {
            XmlDocument req = new XmlDocument();
            XmlElement call;
            try
            {
                req.Load(new MemoryStream(body));
                XmlElement soapBody = req.DocumentElement.ChildNodes.OfType<XmlElement>().First(e => e.LocalName == "Body");
                call = soapBody.ChildNodes.OfType<XmlElement>().First();
            }
            catch (Exception e)
            {
                return Fault("SOAP-ENV:Client", "Bad request envelope: " + e.Message);
            }

            Enc w = new Enc();
            w.BeginResponse(call.LocalName);
            try
            {
                switch (call.LocalName)
                {
                    case "LookupVIN": LookupVIN(w, Param(call, "VIN")); break;
                    case "DtcList": DtcList(w); break;
                    case "DtcFile": w.Scalar("return", "string", DtcFile()); break;
                    case "LoadLoggingGroups":
                        LoadLoggingGroups(w, Param(call, "VIN"), Param(call, "Boxcode"), Param(call, "BoxcodeVersion"));
                        break;
                    case "CheckDongleUpdate": CheckDongleUpdate(w, ParamElement(call, "DongleVersion")); break;
                    case "SubmitError": w.Scalar("Result", "int", SubmitError(Param(call, "Error_index"), Param(call, "Error_text"))); break;
                    case "CheckError": w.Scalar("Result", "int", CheckError(Param(call, "Error_index"))); break;
                    default: return Fault("SOAP-ENV:Client", "Unknown method " + call.LocalName);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("WebServer: SOAP " + call.LocalName + ": " + e);
                return Fault("SOAP-ENV:Server", e.Message);
            }
            return new Response { ContentType = "text/xml; charset=utf-8", Body = w.Finish() };
        }

        // ---- request parameters ----

        static XmlElement ParamElement(XmlElement call, string name)
        {
            XmlElement e = call.ChildNodes.OfType<XmlElement>().FirstOrDefault(c => c.LocalName == name);
            if (e == null)
                return null;
            // Encoded structs may come as a multi-reference: <p href="#id1"/> ... <x id="id1">.
            string href = e.GetAttribute("href");
            if (href.StartsWith("#"))
                e = call.OwnerDocument.SelectNodes("//*[@id]").OfType<XmlElement>().First(x => x.GetAttribute("id") == href.Substring(1));
            return e;
        }

        static string Param(XmlElement call, string name)
        {
            XmlElement e = ParamElement(call, name);
            if (e == null || e.GetAttribute("nil", Xsi) == "true" || e.GetAttribute("nil", Xsi) == "1")
                return null;
            return e.InnerText;
        }

        // ---- data ----

        XDocument Load(string file)
        {
            return XDocument.Load(System.IO.Path.Combine(dataDir, file));
        }

        static string A(XElement e, string name, string def = "")
        {
            XAttribute a = e.Attribute(name);
            return a == null ? def : a.Value;
        }

        /// <summary>Integer attribute, decimal or 0x hex.</summary>
        static long N(XElement e, string name, long def = 0)
        {
            string s = A(e, name, null);
            if (string.IsNullOrWhiteSpace(s))
                return def;
            s = s.Trim();
            bool neg = s.StartsWith("-");
            if (neg) s = s.Substring(1);
            long v = s.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? long.Parse(s.Substring(2), NumberStyles.HexNumber)
                : long.Parse(s, CultureInfo.InvariantCulture);
            return neg ? -v : v;
        }

        static double D(XElement e, string name)
        {
            string s = A(e, name, "0");
            return double.Parse(s, CultureInfo.InvariantCulture);
        }

        static bool B(XElement e, string name)
        {
            string s = A(e, name, "false").Trim();
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        // ---- methods ----

        void LookupVIN(Enc w, string vin)
        {
            vin = (vin ?? "").Trim();
            XElement car = Load("cars.xml").Root.Elements("car")
                .FirstOrDefault(c => A(c, "VIN").Trim().Equals(vin, StringComparison.OrdinalIgnoreCase));
            List<XElement> programs = car == null ? new List<XElement>() : car.Elements("program").ToList();

            w.Begin("return", "CarFlash");
            w.Scalar("VIN", "string", car == null ? vin : A(car, "VIN"));
            w.Scalar("SecurityInstalled", "boolean", car != null && B(car, "SecurityInstalled"));
            w.Scalar("AntiTheftInstalled", "boolean", car != null && B(car, "AntiTheftInstalled"));
            w.BeginArray("Programs", "EcuProgram", programs.Count);
            foreach (XElement p in programs)
            {
                w.Begin("item", "EcuProgram");
                w.Scalar("ProgramPosition", "int", N(p, "ProgramPosition"));
                w.Scalar("ProgramName", "string", A(p, "ProgramName"));
                w.Scalar("ProgramType", "string", A(p, "ProgramType"));
                w.End();
            }
            w.End();
            w.End();
        }

        List<XElement> Dtcs()
        {
            return Load("dtc.xml").Root.Elements("dtc").ToList();
        }

        void DtcList(Enc w)
        {
            List<XElement> dtcs = Dtcs();
            w.BeginArray("return", "ECUDTC", dtcs.Count);
            foreach (XElement d in dtcs)
            {
                w.Begin("item", "ECUDTC");
                w.Scalar("PCode", "string", A(d, "PCode"));
                w.Scalar("PCode_Numeric", "int", N(d, "PCode_Numeric"));
                w.Scalar("Description", "string", A(d, "Description"));
                w.Scalar("Meaning", "string", A(d, "Meaning"));
                w.Scalar("Diagnostic", "string", A(d, "Diagnostic"));
                w.Scalar("Protocol", "int", N(d, "Protocol"));
                w.End();
            }
            w.End();
        }

        /// <summary>The same definitions as DtcList, as CSV text (header line, then one line a code).</summary>
        string DtcFile()
        {
            var sb = new StringBuilder("PCode,PCode_Numeric,Protocol,Description,Meaning,Diagnostic\n");
            foreach (XElement d in Dtcs())
                sb.Append(Csv(A(d, "PCode"))).Append(',').Append(N(d, "PCode_Numeric")).Append(',').Append(N(d, "Protocol")).Append(',')
                  .Append(Csv(A(d, "Description"))).Append(',').Append(Csv(A(d, "Meaning"))).Append(',').Append(Csv(A(d, "Diagnostic"))).Append('\n');
            return sb.ToString();
        }

        static string Csv(string s)
        {
            return s.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
        }

        void LoadLoggingGroups(Enc w, string vin, string boxcode, string boxcodeVersion)
        {
            XElement root = Load("logging_groups.xml").Root;
            Dictionary<string, XElement> conversions = root.Elements("conversion").ToDictionary(c => A(c, "ConversionID"));
            XElement box = root.Elements("box").FirstOrDefault(b => A(b, "Boxcode") == (boxcode ?? "").Trim());
            List<XElement> groups = box == null ? new List<XElement>() : box.Elements("group").ToList();

            w.BeginArray("return", "logging_group", groups.Count);
            foreach (XElement g in groups)
            {
                List<XElement> prms = g.Elements("parameter").ToList();
                // The group carries the conversions its parameters use, each once, in order of first use.
                List<XElement> convs = prms.Select(p => A(p, "ConversionID")).Distinct()
                    .Where(conversions.ContainsKey).Select(id => conversions[id]).ToList();

                w.Begin("item", "logging_group");
                w.Scalar("Description", "string", A(g, "Description"));
                w.Scalar("GroupType", "string", A(g, "GroupType"));
                w.Scalar("SecurityType", "int", N(g, "SecurityType"));
                w.Scalar("LoggingType", "int", N(g, "LoggingType"));
                w.Scalar("LoggingProtocol", "int", N(g, "LoggingProtocol"));
                w.BeginArray("Parameters", "logging_parameter", prms.Count);
                foreach (XElement p in prms)
                {
                    w.Begin("item", "logging_parameter");
                    w.Scalar("Name", "string", A(p, "Name"));
                    w.Scalar("Description", "string", A(p, "Description"));
                    w.Scalar("DataType", "string", A(p, "DataType"));
                    w.Scalar("Address", "unsignedInt", N(p, "Address"));
                    w.Scalar("Endianness", "boolean", B(p, "Endianness"));
                    w.Scalar("Lowerlimit", "double", D(p, "Lowerlimit"));
                    w.Scalar("Upperlimit", "double", D(p, "Upperlimit"));
                    w.Scalar("EventChannelType", "int", N(p, "EventChannelType"));
                    w.Scalar("ConversionID", "string", A(p, "ConversionID"));
                    w.End();
                }
                w.End();
                w.BeginArray("Conversions", "logging_conversion", convs.Count);
                foreach (XElement c in convs)
                {
                    List<XElement> table = c.Elements("lookup").ToList();
                    w.Begin("item", "logging_conversion");
                    w.Scalar("ConversionID", "string", A(c, "ConversionID"));
                    w.Scalar("Format", "string", A(c, "Format"));
                    w.Scalar("Unit", "string", A(c, "Unit"));
                    w.Scalar("Conv_Type", "string", A(c, "Conv_Type"));
                    foreach (string k in new[] { "A", "B", "C", "D", "E", "F" })
                        w.Scalar("Rat_Coef_" + k, "double", D(c, "Rat_Coef_" + k));
                    w.BeginArray("Lookup_Table", "logging_conversion_lookup", table.Count);
                    foreach (XElement l in table)
                    {
                        w.Begin("item", "logging_conversion_lookup");
                        w.Scalar("InVal", "string", A(l, "InVal"));
                        w.Scalar("OutVal", "string", A(l, "OutVal"));
                        w.End();
                    }
                    w.End();
                    w.End();
                }
                w.End();
                w.End();
            }
            w.End();
        }

        void CheckDongleUpdate(Enc w, XmlElement version)
        {
            Func<string, long> sent = name =>
            {
                XmlElement e = version == null ? null : version.ChildNodes.OfType<XmlElement>().FirstOrDefault(c => c.LocalName == name);
                return e == null ? 0 : long.Parse(e.InnerText.Trim(), CultureInfo.InvariantCulture);
            };
            if (!File.Exists(System.IO.Path.Combine(dataDir, "firmware.xml")))
                return;   // no firmware.xml: the answer holds no update data
            XElement root = Load("firmware.xml").Root;

            w.Begin("return", "DongleUpdate");
            foreach (var area in new[] { new { El = "bootloader", Name = "BootLoader", Sent = sent("BootLoaderVersion") },
                                         new { El = "app", Name = "App", Sent = sent("AppVersion") } })
            {
                XElement img = root.Element(area.El);
                long newest = img == null ? 0 : N(img, "version");
                bool available = img != null && newest > area.Sent;
                w.Scalar(area.Name + "Available", "boolean", available);
                w.Scalar(area.Name + "Required", "boolean", available && B(img, "required"));
                w.Scalar(area.Name + "NewVersion", "int", newest);
                w.Scalar(area.Name + "Data", "string", img == null ? "" : VendorSite.FirmwareUrl(A(img, "file")));
                long crc = 0;
                if (img != null)
                    crc = img.Attribute("crc") != null ? N(img, "crc")
                        : Crc32(File.ReadAllBytes(System.IO.Path.Combine(dataDir, "firmware", A(img, "file"))));
                w.Scalar(area.Name + "CRC", "long", crc);
            }
            w.End();
        }

        /// <summary>CRC-32 (IEEE 802.3: reflected polynomial 0xEDB88320, init and final xor 0xFFFFFFFF).</summary>
        public static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }

        int SubmitError(string index, string text)
        {
            lock (errors)
            {
                int ticket = ++errorCount;
                errors[index ?? ""] = ticket;
                Console.WriteLine("SubmitError #" + ticket + " [" + index + "] " + text);
                return ticket;
            }
        }

        int CheckError(string index)
        {
            lock (errors)
            {
                int ticket;
                return errors.TryGetValue(index ?? "", out ticket) ? ticket : 0;
            }
        }

        // ---- response writing ----

        static Response Fault(string code, string message)
        {
            var sb = new StringBuilder();
            using (XmlWriter x = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                x.WriteStartElement("SOAP-ENV", "Envelope", SoapEnv);
                x.WriteStartElement("SOAP-ENV", "Body", SoapEnv);
                x.WriteStartElement("SOAP-ENV", "Fault", SoapEnv);
                x.WriteElementString("faultcode", code);
                x.WriteElementString("faultstring", message);
                x.WriteEndElement();
                x.WriteEndElement();
                x.WriteEndElement();
            }
            return Response.Text(500, "text/xml; charset=utf-8", "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + sb);
        }

        /// <summary>Writes an rpc/encoded response envelope with xsi:type on every value.</summary>
        class Enc
        {
            readonly MemoryStream ms = new MemoryStream();
            readonly XmlWriter x;

            public Enc()
            {
                x = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false) });
            }

            public void BeginResponse(string method)
            {
                x.WriteStartDocument();
                x.WriteStartElement("SOAP-ENV", "Envelope", SoapEnv);
                x.WriteAttributeString("xmlns", "SOAP-ENC", null, SoapEnc);
                x.WriteAttributeString("xmlns", "xsd", null, Xsd);
                x.WriteAttributeString("xmlns", "xsi", null, Xsi);
                x.WriteAttributeString("xmlns", "tns", null, Tns);
                x.WriteAttributeString("SOAP-ENV", "encodingStyle", SoapEnv, SoapEnc);
                x.WriteStartElement("SOAP-ENV", "Body", SoapEnv);
                x.WriteStartElement("tns", method + "Response", Tns);
            }

            public void Scalar(string name, string xsdType, object value)
            {
                string text = value is bool ? ((bool)value ? "true" : "false")
                    : value is double ? ((double)value).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(value, CultureInfo.InvariantCulture);
                x.WriteStartElement(name);
                x.WriteAttributeString("xsi", "type", Xsi, "xsd:" + xsdType);
                x.WriteString(text ?? "");
                x.WriteEndElement();
            }

            public void Begin(string name, string tnsType)
            {
                x.WriteStartElement(name);
                x.WriteAttributeString("xsi", "type", Xsi, "tns:" + tnsType);
            }

            public void BeginArray(string name, string tnsItemType, int count)
            {
                x.WriteStartElement(name);
                x.WriteAttributeString("xsi", "type", Xsi, "SOAP-ENC:Array");
                x.WriteAttributeString("SOAP-ENC", "arrayType", SoapEnc, "tns:" + tnsItemType + "[" + count + "]");
            }

            public void End()
            {
                x.WriteEndElement();
            }

            public byte[] Finish()
            {
                x.WriteEndDocument();
                x.Flush();
                return ms.ToArray();
            }
        }
    }
}
