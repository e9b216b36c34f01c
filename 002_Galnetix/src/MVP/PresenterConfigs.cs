/*
 * Static presenter settings: a default button throttle interval of 0.71 seconds, a namespace list
 * holding only "Bnb", and an ordered sequence of presenter types.
 */
using System;
using System.Collections.Generic;
using Galnetix;

namespace MVP
{
  public static class PresenterConfigs
  {
    public static readonly TimeSpan DEFAULT_BUTTON_THROTTLE = TimeSpan.FromSeconds(0.71f);

    public static IEnumerable<string> Namespaces
    {
      get
      {
        yield return "Bnb";
      }
    }

    /// <summary>
    /// Each access runs the iterator again and yields the types in the order written here.
    /// </summary>
    public static IEnumerable<Type> BASIC_PRIORITIZED_LAYOUT_TYPES
    {
      get
      {
        yield return typeof(BannerLoaderPresenter);
        yield return typeof(StarLoaderPresenter);

        yield return typeof(TencentLoginPresenter);
        yield return typeof(MessageModalWindowPresenter);
        yield return typeof(ConfirmModalWindowPresenter);
        yield return typeof(ItemListMessageModalWindowPresenter);

        yield return typeof(CharacterLoaderPresenter);

        yield return typeof(RankPresenter);
      }
    }
  }
}
