/// <summary>
/// Row shape for one currency, loaded into CurrencyTemplateDataArray by ID.
/// </summary>
public class CurrencyTemplateData
{
    public int ID { get; set; }
    public string CurrencyName { get; set; }
    public string Icon { get; set; }
    public long CountDown { get; set; }
}
