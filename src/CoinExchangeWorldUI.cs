/*
 * Progress world UI that adds no behaviour of its own; its Awake is empty.
 */
using RefData;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class CoinExchangeWorldUI : ProgressWorldUIBase
{
    protected void Awake()
    {
    }
}
