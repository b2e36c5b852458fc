/*
 * Opens the unit book screens: List builds the list behind a fade and waits for its async fill
 * before fading in, ReList refreshes the same screen in place, and Detail opens a unit window.
 */
using System.Collections;
using UnityEngine;

public class BookController : CommonController {
  public IEnumerator List() {
    GameCore.instance.ActiveClick(false);
    yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
    GameCore.instance.Refresh();
    yield return null;
    BookListAction.Create(GameCore.instance.Main, 1);
    SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
    yield return null;
    yield return StartCoroutine(BookListAction.instance.UpdateListAsync());
    yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
    GameCore.instance.ActiveClick(true);
  }

  /// <summary>
  /// ReList uses BookListAction.instance from an earlier List call; it calls no Refresh and creates
  /// no screen.
  /// </summary>
  public IEnumerator ReList() {
    GameCore.instance.ActiveClick(false);
    yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
    BookListAction.instance.UpdateUI();
    yield return StartCoroutine(BookListAction.instance.UpdateListAsync());
    yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
    GameCore.instance.ActiveClick(true);
  }

  public IEnumerator Detail(MasterUnitModel masterUnit) {
    GameCore.instance.ActiveClick(false);
    yield return null;
    // Opens the unit window on top of the list without a fade.
    BookUnitWindowAction.Create(GameCore.instance.Main, 3500, masterUnit);
    yield return null;
    GameCore.instance.ActiveClick(true);
  }
}
