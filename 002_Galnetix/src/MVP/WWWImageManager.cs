/*
 * Loads images from http or file URLs as Unity sprites and caches one reactive slot per URL, so
 * repeated requests share a single download. On the first request, GetAsync creates a cache slot
 * and an error slot, starts one WWW fetch and picks a decoder by Content-Type: GIF, JPEG/PNG or
 * BMP. Callers race the two slots, then map the cached value to one still sprite or to a looping
 * frame stream driven by a coroutine. Get wraps GetAsync with default callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniLinq;
using UniRx;
using System;


namespace MVP
{
	public class WWWImageManager : MonoSingleton<WWWImageManager>
	{

		/// <summary>
		/// One entry per URL, never removed here; it holds a Sprite, an AnimatedSprite array or
		/// null.
		/// </summary>
		Dictionary<string, ReactiveProperty<object>> _caches = new Dictionary<string, ReactiveProperty<object>>();
		/// <summary>
		/// Error slots keyed like _caches and created at the same time, so any URL found in _caches
		/// also has an entry here.
		/// </summary>
		Dictionary<string, ReactiveProperty<Exception>> _errors = new Dictionary<string, ReactiveProperty<Exception>>();


		public IDisposable Get(string url, Action<Sprite> onLoad, Action<Exception> onError = null)
		{
            // Null callbacks become a no-op for loads and Debug.LogException for errors.
            onLoad = onLoad ?? delegate (UnityEngine.Sprite obj){ };
			onError = onError ?? delegate(Exception ex){ Debug.LogException(ex); };
            return GetAsync(url).Subscribe(onLoad,onError);
		}


		/// <summary>
		/// Get sprite ( load automatically and store cache, and reuse it ) by asynchronous. (if type is gif,process with animation )
		/// </summary>
		/// <returns>The async.</returns>
		/// <param name="url">URL.</param>
		public IObservable<Sprite> GetAsync(string url)
		{
            if (string.IsNullOrEmpty(url) || (!url.ToLower().StartsWith("http") && !url.ToLower().StartsWith("file")))
                url = null;
            if (url == null)
            {
                return Observable.Return<Sprite>(null, Scheduler.Immediate);
            }

            ReactiveProperty<object> sprite = null;
			IDisposable animationSubscription = null;


			// Only the first call for a URL starts a download; later calls, even while loading,
			// attach to the same slots.
			if (!_caches.TryGetValue(url, out sprite))
			{
                _caches[url] = sprite = new ReactiveProperty<object>();
                var error = _errors[url] = new ReactiveProperty<Exception>();

				// First() takes one WWW result, so each URL is fetched once for the life of the
				// cache.
				ObservableWWW.GetWWW(url).First().Subscribe(
					(www) =>
					{
						int hash = url.GetHashCode();
						String value;
						// GIF decoding needs both a header containing "gif" and non-null bytes;
						// the frames are decoded in a coroutine on the main-thread dispatcher.
						if (www.responseHeaders.TryGetValue("CONTENT-TYPE", out value) && value.ToLower().Contains("gif") && www.bytes != null)
						{
							//当有动画的时候
							MainThreadDispatcher.StartCoroutine(UniGif.GetTextureListCoroutine(this,www.bytes, (frames,loopCount, width, height) =>
								{
									if(frames == null)
									{
										error.Value = new WWWImageLoadFailedException("Unable to get valid gif image url : " + www.url);
									}
									else if(frames.Count == 0)
									{
										error.Value = new WWWImageLoadFailedException("Unable to get valid gif image(frames: 0) url : " + www.url);
									}
									else
									{
										// The whole frame array is stored as one cache value, and
										// each frame keeps its own delay.
										sprite.Value = frames.Select(frame => new AnimatedSprite(frame.texture2d,frame.delaySec,width,height)).ToArray();
									}

                                }, FilterMode.Point, TextureWrapMode.Clamp, false));
						}
						else if ( www.responseHeaders.TryGetValue("CONTENT-TYPE", out value) && (value.ToLower().Contains("jpg") || value.ToLower().Contains("jpeg") || value.ToLower().Contains("png")) 
											&& www.texture != null )
						{
							//当没有动画的时候
							sprite.Value = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), UnityEngine.Vector2.one * 0.5f);
						}
						else if ( (www.responseHeaders.TryGetValue("CONTENT-TYPE", out value) && value.ToLower().Contains("bmp")) || url.EndsWith("bmp") )
						{
							// BMP is chosen by header or by a URL ending in "bmp"; decode failures
							// are logged and also published as the URL's error.
							try
							{
                                Bitmap bmp = new Bitmap(www.bytes);
                                sprite.Value = bmp.Sprite;
							}
							catch (Exception ex)
							{
								Debug.LogError(ex);
								error.Value = ex;
							}
						}
						else
						{
							// Any other content type, or a missing header or texture, ends as a
							// load error.
							error.Value = new WWWImageLoadFailedException("Unable to get valid image url : " + www.url);
						}
					},
					(ex) =>
					{
						// Network failures go to the same error slot that decode failures use.
						error.Value = ex;
					});
			}

			// Amb follows whichever slot signals first; the error branch rethrows its value so
			// that it reaches subscribers as OnError.
			return Observable.Amb(
				sprite.AsUnitObservable(),
				_errors[url].Do( ex => { throw ex; }).AsUnitObservable()
			).SelectMany(_ =>
				{
					if (sprite.Value is Sprite)
					{
						return Observable.Return(sprite.Value as Sprite);
					}
					else if (sprite.Value is AnimatedSprite[])
					{
						return _playAnimation(sprite.Value as AnimatedSprite[] );
					}
					else if (sprite.Value == null)
					{
						return Observable.Return<Sprite>(null);
					}
					else
					{
						// Any other cached type means the cache was filled wrongly, so the stream
						// fails.
						throw new System.InvalidProgramException(sprite.Value.GetType() + " is invalid type for sprite cache");
					}
				}
			).Finally(() =>
				{
					if (animationSubscription != null)
					{
						animationSubscription.Dispose();
					}
				}
			);
		}





        /// <summary>
        /// One GIF frame, cropped to the GIF's width and height, with a centered pivot.
        /// </summary>
        public class AnimatedSprite
        {
            public Sprite sprite;
            public float duration;
            public AnimatedSprite(Texture2D i_texture, float i_duration, int i_width, int i_height)
            {
                sprite = Sprite.Create(i_texture, new Rect(0, 0, i_width, i_height), Vector2.one * 0.5f);
                duration = i_duration;
            }
        }


        /// <summary>
        /// play animated sprites as observer
        /// </summary>
        /// <returns>The animation.</returns>
        /// <param name="sprites">Sprites.</param>
        IObservable<Sprite> _playAnimation(AnimatedSprite[] sprites)
        {
            // Disposing the subscription cancels the token, which stops the loop below.
            return Observable.FromCoroutine<Sprite>((ob, canceller) => _animationRoutine(ob, sprites, canceller));
        }

        IEnumerator _animationRoutine(IObserver<Sprite> observer, AnimatedSprite[] sprites, System.Threading.CancellationToken canceller)
        {
            // An empty array completes without emitting any sprite.
            if (sprites == null || sprites.Length == 0)
            {
                yield break;
            }

            int iFraming = 0;   // 帧动画播放的帧数
            int cFraming = 0;   // 指当前帧数

            // The loop never completes on its own and replays frames until cancelled.
            while (canceller != null && !canceller.IsCancellationRequested)
            {
                // This wraps the frame index; with 3 frames, iFraming 4 gives frame 1.
                cFraming = iFraming % sprites.Length;
                var frame = sprites[cFraming];

                observer.OnNext(frame.sprite);

                // A zero or negative delay waits one rendered frame instead.
                if (frame.duration <= float.Epsilon)
                {
                    // yield return null 等待一帧
                    yield return null;
                }
                else
                {
                    // yield return new WaitForSeconds() 等待一段时间 为动画播放的时间, 单位：秒
                    yield return new WaitForSeconds(frame.duration);
                }

                iFraming++;
            }
        }
    }//class

}//namespace
