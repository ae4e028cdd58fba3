using UnityEngine;

/// <summary>
/// Abstract base with no state; subclasses add all their data.
/// </summary>
public abstract class DocumentBase
{
    /// <summary>
    /// 문서 기본 클래스
    /// </summary>
    public DocumentBase()
    {
    }
}
