/// <summary>
/// Wraps one InfoFluxo in a field named movimento, so the whole object serializes as
/// {"movimento":{...}}. The constructor passes every argument straight to InfoFluxo.
/// </summary>
public class Movimento
{
    /// <summary>
    /// A public field, not a property, yet Json.NET still writes it, so it becomes the outer JSON
    /// key.
    /// </summary>
    public Movimento.InfoFluxo movimento;

    public Movimento(int partner, string type, string machine, string date, int lane, string plate, string image)
    {

        movimento = new Movimento.InfoFluxo(partner, type, machine, date, lane, plate,image);

    }

    public string ToJson()
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(this);
    }

    public class InfoFluxo
    {

        public InfoFluxo(int partner, string type, string machine, string date, int lane, string plate, string image)
        {
            this.partner = partner;
            this.type = type;
            this.machine = machine;
            this.date = date;
            this.lane = lane;
            this.plate = plate;
            this.image = image;
        }

        public int partner { get; set; }
        public string type { get; set; }
        public string machine { get; set; }
        public string date { get; set; }
        public int lane { get; set; }
        public string plate { get; set; }
        public string image { get; set; }

        /// <summary>
        /// Writes the flat record with no movimento wrapper; Movimento.ToJson is the one that
        /// includes the wrapper.
        /// </summary>
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
