using System.Collections.Generic;
using DialogueModel.TextFiles;

/// <summary>
/// A rule whose texts can be exported for translation.
/// </summary>
public interface ILocaliseable
{
    List<LocaliseableText> GetTextsForLocalising();
}
