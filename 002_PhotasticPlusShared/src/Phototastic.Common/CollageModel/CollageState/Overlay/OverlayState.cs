/*
 * Common base for canvas overlays, adding selection, shadow, stacking order, lock flags and an
 * identifier to the transformable position state. The ProtoInclude tags 102, 105 and 106 choose
 * the subtype when data is read, so stored data depends on them staying the same. The
 * deserialization hook guarantees that each read overlay has a non-blank Id.
 */
using ProtoBuf;
using Phototastic.Common.CollageControls;
using System;
using System.Resources;
using Phototastic.Common.Resources;

namespace Phototastic.Common.CollageModel.CollageState.Overlay
{
	[ProtoContract]
	[ProtoInclude(
		102, typeof (TextState))]
	[ProtoInclude(
		105, typeof(StickerState))]
	[ProtoInclude(
		106, typeof(FrameOverlayState))]
	public class OverlayState : TransformableCanvasState, IContainedShapeState, IHasShadowState
	{
		[ProtoMember(2)]
		public bool IsSelected { get; set; }
		[ProtoMember(3)]
		public long SelectedAt { get; set; }
		[ProtoMember(4)]
		public ShadowState Shadow { get; set; }
		[ProtoMember(5)]
		public int ZIndex { get; set; }   
		[ProtoMember(6)]
		public bool IsPredefined { get; set; }
		[ProtoMember(7)]
		public string Id { get; set; }
		[ProtoMember(8)]
		public bool IsLocked { get; set; }
		[ProtoMember(9)]
		public bool LockResize { get; set; }

		/// <summary>
		/// New overlays start with a default shadow that is switched off; subclass factories such
		/// as TextState.GetDefault replace it with an enabled one.
		/// </summary>
		public OverlayState()
		{
			Shadow = ShadowState.GetDefault();
			Shadow.IsEnabled = false;
		}

		/// <summary>
		/// Runs after deserialization; data whose Id is null, empty or whitespace gets a new GUID,
		/// so later lookups by Id have a value to use.
		/// </summary>
		[System.Runtime.Serialization.OnDeserialized]
		public void OnDeserialized()
		{
			if (String.IsNullOrWhiteSpace(Id)) Id = Guid.NewGuid().ToString();
		}
	}
}
