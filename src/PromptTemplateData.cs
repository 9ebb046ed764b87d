using System;

/// <summary>
/// One row of the hint table, stored in PromptTemplateDataArray under its ID.
/// </summary>
public class PromptTemplateData
{
    public int ID { get; set; }//ID
    public string PromptName { get; set; }//提示名称
    public string Text { get; set; }//提示文本
    public string Icon { get; set; }//提示道具图标
    public string Production { get; set; }//制作方
    public int Type { get; set; }//提示类型 1：普通 2：限时
}
