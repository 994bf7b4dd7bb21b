using UnityEngine;
using JetBrains.Annotations;

namespace Norribex {

public interface IScreenGrabPass {

/// <summary>
/// Mask -1 means every layer goes through the grab pass.
/// </summary>
int    CullingMask { get; }

[NotNull]
MonoBehaviour ComponentObject { get; }

/// 清理每帧自动创建的屏幕贴图
void CleanUp();

/// 根据当前贴图改变情况, 重构GrabPass 的RenderBuffer
/// （初始化时, 需要根据构造函数给的参数进行指定）
/// src_buffer,
///	dest_buffer?
///
/// example:
/// require layer data : rule, shift_offset
bool BuildRenderer(ScreenEffectBase first_component);

/// 微调第二个摄相机的 cull_mask
void ApplyGrabPassCullMask(Camera target);

/// 抓取渲染结果
void SetGrabTexture(RenderTexture source);
}
}
