/*
 * Adds and removes attributed objects in the MEF CompositionContainer that Caliburn.Micro's IoC
 * resolves, and unsubscribes listeners from keyed event aggregators. ComposeParts returns the
 * ComposablePart instances it creates, and RemovePart needs those same instances to take the parts
 * back out, so callers keep them. Each change is sent as a CompositionBatch to the shared
 * container.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using Caliburn.Micro;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    /// <summary>
    /// Mef动态插件管理
    /// </summary>
    public class MefHelper
    {
        /// <summary>
        /// 组合到MEF容器
        /// </summary>
        /// <param name="attributedParts">加载Mef组件</param>
        /// <returns></returns>
        public static IEnumerable<ComposablePart> ComposeParts(params object[] attributedParts)
        {
            // Each object is wrapped as a part from its MEF attributes; ToArray fixes the
            // instances so the ones composed are the ones returned.
            var batch = attributedParts.Select(AttributedModelServices.CreatePart).ToArray();
            // The empty second sequence means this batch only adds parts.
            var compositionBatch = new CompositionBatch(batch, Enumerable.Empty<ComposablePart>());
            IoC.Get<CompositionContainer>().Compose(compositionBatch);
            return batch;
        }


        /// <summary>
        /// 动态卸载MEF组件
        /// </summary>
        /// <param name="parts">Mef组件</param>
        public static void RemovePart(ComposablePart parts)
        {
            if (parts != null)
            {
                // A batch holding only removals, so composing it just takes the part out.
                var compositionBatch2 = new CompositionBatch();
                compositionBatch2.RemovePart(parts);
                IoC.Get<CompositionContainer>().Compose(compositionBatch2);
                parts = null;
            }
        }

        /// <summary>
        /// 动态卸载MEF组件
        /// </summary>
        /// <param name="parts">Mef组件</param>
        public static void RemovePart(IEnumerable<ComposablePart> parts)
        {
            if (parts != null)
            {
                var compositionBatch2 = new CompositionBatch();
                parts.ForEach(o => compositionBatch2.RemovePart(o));
                IoC.Get<CompositionContainer>().Compose(compositionBatch2);
                parts = null;
            }
        }


        /// <summary>
        /// 取消订阅事件函数
        /// </summary>
        /// <param name="key">事件Key</param>
        /// <param name="subscriber">监听者</param>
        public static void UnsubscribeEvent(string key, object subscriber)
        {
            // An empty key skips the lookup entirely, and a missing aggregator is checked before
            // Unsubscribe is called.
            if (!string.IsNullOrEmpty(key) && IoC.Get<IEventAggregator>(key) != null)
            {
                IoC.Get<IEventAggregator>(key).Unsubscribe(subscriber);
            }
        }
    }
}
