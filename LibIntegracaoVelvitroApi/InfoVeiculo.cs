/// <summary>
/// Holds the organ, equipment, plate and date strings of a vehicle check and serializes them to
/// JSON with these property names as keys.
/// </summary>
public class InfoVeiculo
{
    public InfoVeiculo(string orgaoid, string equiptoid, string placa, string data)
    {
        this.orgaoid = orgaoid;
        this.equiptoid = equiptoid;
        this.placa = placa;
        this.data = data;
    }

    public string orgaoid { get; set; }
    public string equiptoid { get; set; }
    public string placa { get; set; }
    public string data { get; set; }

    public string ToJson()
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(this);
    }
}
