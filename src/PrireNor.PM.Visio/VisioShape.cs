/*
 * Wraps one Visio interop shape together with its parent document, parent diagram and a BPMN
 * element type, so callers can read and change the shape in whole millimetres rather than through
 * ShapeSheet cells. Text, Location and Size read and write the live Visio shape on every access,
 * and only the GUID is cached after its first read. The constructors either wrap a shape that
 * already exists or drop a master onto the parent diagram's page and then move and optionally
 * resize it through the same properties. GetGraphicalElementDescriptor turns the stored element
 * type into a nested BPMN descriptor tree built fresh on each call.
 */
using System;
using System.Drawing;
using Microsoft.Office.Interop.Visio;
using PrireNor.PM.BPMN;

namespace PrireNor.PM.Visio
{
	/// <summary>
	/// This class implements the shape visio.
	/// </summary>
	public class VisioShape
	{
		#region Properties

		/// <summary>
		/// Link to visio shape.
		/// </summary>
		private Shape shape;

		/// <summary>
		/// Link to visio document.
		/// </summary>
		private VisioDocument parentDocument;

		/// <summary>
		/// Link to visio diagram.
		/// </summary>
		private VisioDiagram parentDiagram;

		/// <summary>
		/// Cache for VisioGuid; it stays null until that property is first read, and after that it
		/// keeps the first non-null value Visio returned, even if the shape's ID changes later.
		/// </summary>
		private string visioGuid;

		/// <summary>
		/// Set only by the constructor that takes an element type or by the ElementType setter;
		/// otherwise it keeps the enum's default value. GetGraphicalElementDescriptor switches on
		/// this field.
		/// </summary>
		private ElementType elementType; 
		#endregion

		#region Class properties

		/// <summary>
		/// Visio shape.
		/// </summary>
		public Shape Shape
		{
			// Returns the wrapped interop object itself, so changes made through it act on the
			// drawing directly and show up in Text, Location and Size, which read the shape again
			// each time.
			get
			{
				return this.shape;
			}
		}

		/// <summary>
		/// Shape text.
		/// </summary>
		public virtual string Text
		{
			get
			{
				// Read from Visio on every call, not cached, so text edited in Visio or through
				// Shape is always current.
				return this.shape.Text;
			}
			set
			{
				// Written straight to the Visio shape; no copy is kept in this wrapper.
				shape.Text = value;
			}
		}

		/// <summary>
		/// Shape location.
		/// </summary>
		public virtual System.Drawing.Point Location
		{
			get
			{
				// PinX and PinY hold the shape's pin point on the page, which is the point Visio
				// places the shape by and need not be a corner of the shape.
				Cell cx = shape.get_Cells("PinX");
				Cell cy = shape.get_Cells("PinY");
				// ResultInt converts the cell to millimetres and returns a whole number, with
				// VisioDiagram.Rounded passed as the flag that chooses rounding or truncation. For
				// example, a pin at 12.6 mm reads as 13 when rounding and as 12 when truncating,
				// so any fraction of a millimetre is lost on read.
				int x = cx.get_ResultInt(VisUnitCodes.visMillimeters, VisioDiagram.Rounded);
				int y = cy.get_ResultInt(VisUnitCodes.visMillimeters, VisioDiagram.Rounded);
				// The Point holds millimetres, not pixels, in Visio page coordinates, where Y
				// grows upward from the bottom of the page.
				return new System.Drawing.Point(x, y);
			}
			set
			{
				// Uses the Shape property, which returns the same object as the field. Unlike the
				// Size setter, this setter has no try/catch, so a Visio error while moving the
				// shape reaches the caller.
				Cell cx = Shape.get_Cells("PinX");
				Cell cy = Shape.get_Cells("PinY");

				// Set the X and Y coordinates.
				cx.set_ResultFromInt(VisUnitCodes.visMillimeters, value.X);
				// PinX is written before PinY, so each cell update moves the shape on one axis at
				// a time. Only whole millimetres can be set, so setting (12, 40) and reading it
				// back gives (12, 40).
				cy.set_ResultFromInt(VisUnitCodes.visMillimeters, value.Y);
			}
		}
				
		/// <summary>
		/// Shape size.
		/// </summary>
		public virtual System.Drawing.Size Size
		{
			get
			{
				// Width and Height are the shape's extent on the page, read in the same
				// whole-millimetre units as Location.
				Cell cw = shape.get_Cells("Width");
				Cell ch = shape.get_Cells("Height");
				// Uses the same rounding flag as Location; for example, a 25.4 mm wide shape reads
				// as 25.
				int w = cw.get_ResultInt(VisUnitCodes.visMillimeters, VisioDiagram.Rounded);
				int h = ch.get_ResultInt(VisUnitCodes.visMillimeters, VisioDiagram.Rounded);
				return new System.Drawing.Size(w, h);
			}
			set
			{
				// Any exception while resizing is caught and dropped, so the caller is never told
				// the resize failed. If Width is written and Height then fails, the shape keeps
				// the new width and its old height.
				try
				{
					Cell cw = shape.get_Cells("Width");
					Cell ch = shape.get_Cells("Height");

					// Set the Width and Height in mm.
					cw.set_ResultFromInt(VisUnitCodes.visMillimeters, value.Width);
					// Height is written after Width; the catch below covers both writes.
					ch.set_ResultFromInt(VisUnitCodes.visMillimeters, value.Height);
				}
				catch{}
			}
		}

		/// <summary>
		/// The GUID is asked of Visio only while the cache is null, so after the first read later
		/// calls return the same value without touching the shape.
		/// </summary>
		public virtual string VisioGuid
		{
			get
			{
				// A null result from Visio would leave the cache empty, so Visio would be asked
				// again on the next read.
				if (visioGuid == null)
				{
					// visGetGUID asks Visio for the shape's unique ID in GUID form; the short cast
					// is needed because get_UniqueID takes a short flag.
					this.visioGuid = this.shape.get_UniqueID((short)VisUniqueIDArgs.visGetGUID);
				}
				return this.visioGuid;
			}
		}

		/// <summary>
		/// Gets and sets ElementType.
		/// </summary>
		public virtual PrireNor.PM.BPMN.ElementType ElementType
		{
			get
			{
				// Returns the stored value only; the Visio shape holds no copy of it.
				return elementType;
			}
			set
			{
				// Changes only this wrapper's field; the Visio shape is left as it is, and the
				// next GetGraphicalElementDescriptor call reflects the new value.
				elementType = value;
			}
		}

		/// <summary>
		/// Gets or sets the parent Visio document associated to this shape's instance.
		/// </summary>
		public VisioDocument ParentDocument
		{
			get
			{
				// Returns the document given to the constructor unless the setter has replaced it
				// since.
				return this.parentDocument;
			}
			set
			{
				// Accepts any value, including null; the constructors' null check is not repeated
				// here.
				this.parentDocument = value;
			}
		}

		/// <summary>
		/// Gets or sets the parent VisioDiagram associated to this shape's instance.
		/// </summary>
		public VisioDiagram ParentDiagram
		{
			get
			{
				// May be null for wrappers built with the first two constructors, which do not
				// check this argument.
				return this.parentDiagram;
			}
			set
			{
				// Accepts any value; replacing it does not move the Visio shape to another page.
				this.parentDiagram = value;
			}
		}
		#endregion

		#region Class constructors

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="parentDocument">
		/// The parent Visio document.
		/// </param>
		/// <param name="parentDiagram">
		/// The parent Visio diagram.
		/// </param>
		/// <param name="shape">
		/// The Visio shape.
		/// </param>
		public VisioShape(VisioDocument parentDocument, VisioDiagram parentDiagram, Microsoft.Office.Interop.Visio.Shape shape)
		{
			// The document is checked first, so when both arguments are null the caller gets
			// VisioInvalidParameterValueError rather than the null-shape error.
			if(parentDocument == null)
			{
				throw new VisioException(VisioExceptionType.VisioInvalidParameterValueError);
			}
			// A null shape raises VisioNullParameterValueError; the diagram is not checked and may
			// be null for this constructor.
			if(shape == null)
			{
				throw new VisioException(VisioExceptionType.VisioNullParameterValueError);
			}
			// Plain assignments; ElementType keeps its enum default for wrappers made through this
			// constructor.
			this.parentDocument = parentDocument;
			this.parentDiagram = parentDiagram;
			this.shape = shape;
		}
		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="parentDocument">
		/// The parent Visio document.
		/// </param>
		/// <param name="parentDiagram">
		/// The parent Visio diagram.
		/// </param>
		/// <param name="shape">
		/// The Visio shape.
		/// </param>
		public VisioShape(VisioDocument parentDocument, VisioDiagram parentDiagram, Microsoft.Office.Interop.Visio.Shape shape, ElementType elementType)
		{
			// Same checks and error order as the three-argument constructor, so a null document is
			// reported before a null shape.
			if(parentDocument == null)
			{
				throw new VisioException(VisioExceptionType.VisioInvalidParameterValueError);
			}
			// Only the document and shape are checked; the diagram and element type are taken as
			// given.
			if(shape == null)
			{
				throw new VisioException(VisioExceptionType.VisioNullParameterValueError);
			}
			this.parentDocument = parentDocument;
			this.parentDiagram = parentDiagram;
			this.shape = shape;
			// The only constructor that sets the element type, so it is the only one whose wrapper
			// maps to a specific descriptor without a later ElementType assignment.
			this.elementType = elementType;
		}
		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="parentDocument">
		/// The parent Visio document.
		/// </param>
		/// <param name="parentDiagram">
		/// The parent Visio diagram.
		/// </param>
		/// <param name="shapeMaster">
		/// The Visio master shape.
		/// </param>
		/// <param name="text">
		/// The shape text.
		/// </param>
		/// <param name="location">
		/// The shape location.
		/// </param>
		public VisioShape(VisioDocument parentDocument, VisioDiagram parentDiagram, Microsoft.Office.Interop.Visio.Master shapeMaster, string text, System.Drawing.Point location)
		{
			// A null document is reported before a null master, with the same error type as the
			// wrapping constructors.
			if(parentDocument == null)
			{
				throw new VisioException(VisioExceptionType.VisioInvalidParameterValueError);
			}
			// A null master raises VisioNullParameterTypeError, a different error type from the
			// one the wrapping constructors use for a null shape.
			if(shapeMaster == null)
			{
				throw new VisioException(VisioExceptionType.VisioNullParameterTypeError);
			}
			this.parentDocument = parentDocument;
			this.parentDiagram = parentDiagram;
			// Creates a new shape from the master on the diagram's page at the fixed spot (1, 1),
			// which Location then replaces. The diagram is used here without a null check, so a
			// null diagram throws when its Page is read, after the document and master checks have
			// passed.
			shape = parentDiagram.Page.Drop(shapeMaster, 1, 1);
			// Text is written directly to the new shape, without the try/catch that the
			// constructor taking a size uses.
			shape.Text = text;
			// Goes through the virtual Location property, so an override in a derived class runs
			// here before the derived constructor's body. The shape is moved so its pin sits at
			// the given millimetre point, for example (50, 120) sets PinX to 50 mm and PinY to 120
			// mm.
			Location = location;
		}

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="parentDocument">
		/// The parent Visio document.
		/// </param>
		/// <param name="parentDiagram">
		/// The parent Visio diagram.
		/// </param>
		/// <param name="shapeMaster">
		/// The Visio master shape.
		/// </param>
		/// <param name="text">
		/// The shape text.
		/// </param>
		/// <param name="location">
		/// The shape location.
		/// </param>
		/// <param name="size">
		/// The shape size.
		/// </param>
		public VisioShape(VisioDocument parentDocument, VisioDiagram parentDiagram, Microsoft.Office.Interop.Visio.Master shapeMaster, string text, System.Drawing.Point location, System.Drawing.Size size)
		{
			// A null document is checked before the master, as in the other constructors.
			if(parentDocument == null)
			{
				throw new VisioException(VisioExceptionType.VisioInvalidParameterValueError);
			}
			// A null master raises VisioNullParameterTypeError before anything is dropped, so no
			// stray shape is left on the page.
			if(shapeMaster == null)
			{
				throw new VisioException(VisioExceptionType.VisioNullParameterTypeError);
			}
			this.parentDocument = parentDocument;
			this.parentDiagram = parentDiagram;
			// Drops the new shape at (1, 1) on the diagram's page; a null diagram fails here after
			// the argument checks.
			shape = parentDiagram.Page.Drop(shapeMaster, 1, 1);
			// A failure while setting the text is swallowed, so the shape is still placed and
			// sized even when its text could not be set.
			try
			{
				shape.Text = text;
			}catch{}
			// Location is set before Size; any Visio error while moving the shape still reaches
			// the caller, and the shape is then left on the page at the drop spot.
			Location = location;
			// Errors while resizing are swallowed inside the Size setter, so a failed resize
			// leaves the master's default size without raising an error.
			Size = size;
		}
		#endregion
		/// <summary>
		/// Builds a new GraphicalElementDescriptor on each call, so callers never share one. Each
		/// element type picks a top-level category (swimlane, artifact, flow object or connecting
		/// object) and then fills only the sub-descriptor for that category, creating nested
		/// flow-object, activity, gateway or event descriptors where they are needed.
		/// </summary>
		public BPMN.GraphicalElementDescriptor GetGraphicalElementDescriptor()
		{
			GraphicalElementDescriptor tmpDescriptor = new GraphicalElementDescriptor();
			// Switches on the field, not on the virtual ElementType property, so an override of
			// that property in a derived class does not affect the mapping.
			switch(this.elementType)
			{
				// Pool and Lane share the SWIM_LANE category and differ only in
				// SwimlaneDescription.
				case PrireNor.PM.BPMN.ElementType.Pool:
					tmpDescriptor.Type = GraphicalElementType.SWIM_LANE;
					tmpDescriptor.SwimlaneDescription = SwimlaneType.POOL;
					break;
				case PrireNor.PM.BPMN.ElementType.Lane:
					tmpDescriptor.Type = GraphicalElementType.SWIM_LANE;
					tmpDescriptor.SwimlaneDescription = SwimlaneType.LANE;
					break;
				// Artifacts set only ArtifactDescription; no flow-object descriptor is created for
				// them.
				case PrireNor.PM.BPMN.ElementType.Annotation:
					tmpDescriptor.Type = GraphicalElementType.ARTIFACT;
					tmpDescriptor.ArtifactDescription = ArtifactType.TEXT_ANNOTATION;
					break;
				case PrireNor.PM.BPMN.ElementType.DataObject:
					tmpDescriptor.Type = GraphicalElementType.ARTIFACT;
					tmpDescriptor.ArtifactDescription = ArtifactType.DATA_OBJECT;
					break;
				case PrireNor.PM.BPMN.ElementType.Group:
					tmpDescriptor.Type = GraphicalElementType.ARTIFACT;
					tmpDescriptor.ArtifactDescription = ArtifactType.GROUP;
					break;
				// Every task case creates its FlowObjectDescriptor and ActivityDescriptor before
				// setting their fields, and only TaskType differs between tasks. For example,
				// NoneTask gives FLOW_OBJECT, ACTIVITY, TASK, UNSPECIFIED, while UserTask ends in
				// USER.
				case PrireNor.PM.BPMN.ElementType.NoneTask:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.ACTIVITY;
					tmpDescriptor.FlowObjectDescription.ActivityDescription = new ActivityDescriptor();
					tmpDescriptor.FlowObjectDescription.ActivityDescription.Type = ActivityType.TASK;
					tmpDescriptor.FlowObjectDescription.ActivityDescription.TaskType = TaskType.UNSPECIFIED;
					break;
				case PrireNor.PM.BPMN.ElementType.UserTask:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.ACTIVITY;
					tmpDescriptor.FlowObjectDescription.ActivityDescription = new ActivityDescriptor();
					tmpDescriptor.FlowObjectDescription.ActivityDescription.Type = ActivityType.TASK;
					tmpDescriptor.FlowObjectDescription.ActivityDescription.TaskType = TaskType.USER;
					break;
				case PrireNor.PM.BPMN.ElementType.SendTask:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.ACTIVITY;
					tmpDescriptor.FlowObjectDescription.ActivityDescription = new ActivityDescriptor();
					tmpDescriptor.FlowObjectDescription.ActivityDescription.Type = ActivityType.TASK;
					tmpDescriptor.FlowObjectDescription.ActivityDescription.TaskType = TaskType.SEND;
					break;
				case PrireNor.PM.BPMN.ElementType.ReceiveTask:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.ACTIVITY;
					tmpDescriptor.FlowObjectDescription.ActivityDescription = new ActivityDescriptor();
					tmpDescriptor.FlowObjectDescription.ActivityDescription.Type = ActivityType.TASK;
					tmpDescriptor.FlowObjectDescription.ActivityDescription.TaskType = TaskType.RECEIVE;
					break;
				case PrireNor.PM.BPMN.ElementType.ScriptTask:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.ACTIVITY;
					tmpDescriptor.FlowObjectDescription.ActivityDescription = new ActivityDescriptor();
					tmpDescriptor.FlowObjectDescription.ActivityDescription.Type = ActivityType.TASK;
					tmpDescriptor.FlowObjectDescription.ActivityDescription.TaskType = TaskType.SCRIPT;
					break;
				case PrireNor.PM.BPMN.ElementType.ServiceTask:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.ACTIVITY;
					tmpDescriptor.FlowObjectDescription.ActivityDescription = new ActivityDescriptor();
					tmpDescriptor.FlowObjectDescription.ActivityDescription.Type = ActivityType.TASK;
					tmpDescriptor.FlowObjectDescription.ActivityDescription.TaskType = TaskType.SERVICE;
					break;
				case PrireNor.PM.BPMN.ElementType.BusinessRuleTask:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.ACTIVITY;
					tmpDescriptor.FlowObjectDescription.ActivityDescription = new ActivityDescriptor();
					tmpDescriptor.FlowObjectDescription.ActivityDescription.Type = ActivityType.TASK;
					tmpDescriptor.FlowObjectDescription.ActivityDescription.TaskType = TaskType.BUSSINES_RULE;
					break;
				case PrireNor.PM.BPMN.ElementType.ManualTask:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.ACTIVITY;
					tmpDescriptor.FlowObjectDescription.ActivityDescription = new ActivityDescriptor();
					tmpDescriptor.FlowObjectDescription.ActivityDescription.Type = ActivityType.TASK;
					tmpDescriptor.FlowObjectDescription.ActivityDescription.TaskType = TaskType.MANUAL;
					break;
				// Subprocess cases set ActivityType.SUB_PROCESS with a SubProcessType and leave
				// TaskType unset: Embedded maps to EXPANDED, Reusable to COLLAPSED and
				// EventSubProcess to EVENT_SUB_PROCESS.
				case PrireNor.PM.BPMN.ElementType.EmbeddedSubProcess:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.ACTIVITY;
					tmpDescriptor.FlowObjectDescription.ActivityDescription = new ActivityDescriptor();
					tmpDescriptor.FlowObjectDescription.ActivityDescription.Type = ActivityType.SUB_PROCESS;
					tmpDescriptor.FlowObjectDescription.ActivityDescription.SubProcessType = SubProcessType.EXPANDED;
					break;
				case PrireNor.PM.BPMN.ElementType.ReusableSubProcess:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.ACTIVITY;
					tmpDescriptor.FlowObjectDescription.ActivityDescription = new ActivityDescriptor();
					tmpDescriptor.FlowObjectDescription.ActivityDescription.Type = ActivityType.SUB_PROCESS;
					tmpDescriptor.FlowObjectDescription.ActivityDescription.SubProcessType = SubProcessType.COLLAPSED;
					break;
				case PrireNor.PM.BPMN.ElementType.EventSubProcess:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.ACTIVITY;
					tmpDescriptor.FlowObjectDescription.ActivityDescription = new ActivityDescriptor();
					tmpDescriptor.FlowObjectDescription.ActivityDescription.Type = ActivityType.SUB_PROCESS;
					tmpDescriptor.FlowObjectDescription.ActivityDescription.SubProcessType = SubProcessType.EVENT_SUB_PROCESS;
					break;
				// Gateways use FlowObjectType.EVENT_ROUTE with a GatewayDescriptor, and this is
				// the only gateway case that also sets ExclusiveType, which is DATA.
				case PrireNor.PM.BPMN.ElementType.DataBasedGateway:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT_ROUTE;
					tmpDescriptor.FlowObjectDescription.GatewayDescription = new GatewayDescriptor();
					tmpDescriptor.FlowObjectDescription.GatewayDescription.Type = GatewayType.EXCLUSIVE;
					tmpDescriptor.FlowObjectDescription.GatewayDescription.ExclusiveType = ExclusiveType.DATA;
					break;
				// Inclusive, parallel, complex and event-based gateways set only the gateway Type,
				// so ExclusiveType keeps whatever GatewayDescriptor's constructor gives it.
				case PrireNor.PM.BPMN.ElementType.InclusiveGateway:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT_ROUTE;
					tmpDescriptor.FlowObjectDescription.GatewayDescription = new GatewayDescriptor();
					tmpDescriptor.FlowObjectDescription.GatewayDescription.Type = GatewayType.INCLUSIVE;
					break;
				case PrireNor.PM.BPMN.ElementType.ParallelGateway:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT_ROUTE;
					tmpDescriptor.FlowObjectDescription.GatewayDescription = new GatewayDescriptor();
					tmpDescriptor.FlowObjectDescription.GatewayDescription.Type = GatewayType.PARALLEL;
					break;
				case PrireNor.PM.BPMN.ElementType.ComplexGateway:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT_ROUTE;
					tmpDescriptor.FlowObjectDescription.GatewayDescription = new GatewayDescriptor();
					tmpDescriptor.FlowObjectDescription.GatewayDescription.Type = GatewayType.COMPLEX;
					break;
				// EventBasedGateway maps to GatewayType.EVENT while keeping
				// FlowObjectType.EVENT_ROUTE, not FlowObjectType.EVENT like the event cases that
				// follow.
				case PrireNor.PM.BPMN.ElementType.EventBasedGateway:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT_ROUTE;
					tmpDescriptor.FlowObjectDescription.GatewayDescription = new GatewayDescriptor();
					tmpDescriptor.FlowObjectDescription.GatewayDescription.Type = GatewayType.EVENT;
					break;
				// Event cases create an EventDescriptor and set its Type to START, INTERMEDIATE or
				// END, then an EventDetailType. For example, MessageStart gives FLOW_OBJECT,
				// EVENT, START, Message.
				case PrireNor.PM.BPMN.ElementType.NoneStart:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.START;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.None;
					break;
				case PrireNor.PM.BPMN.ElementType.MessageStart:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.START;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Message;
					break;
				case PrireNor.PM.BPMN.ElementType.TimerStart:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.START;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Timer;
					break;
				case PrireNor.PM.BPMN.ElementType.EscalationStart:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.START;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Escalation;
					break;
				case PrireNor.PM.BPMN.ElementType.ConditionalStart:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.START;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Conditional;
					break;
				case PrireNor.PM.BPMN.ElementType.SignalStart:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.START;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Signal;
					break;
				// Intermediate events use EventType.INTERMEDIATE; the detail types mapped here are
				// None, Message, Error, Cancel, Compensate, Conditional, Link and Signal.
				case PrireNor.PM.BPMN.ElementType.NoneIntermediate:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.INTERMEDIATE;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.None;
					break;
				case PrireNor.PM.BPMN.ElementType.MessageIntermediate:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.INTERMEDIATE;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Message;
					break;
				case PrireNor.PM.BPMN.ElementType.ErrorIntermediate:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.INTERMEDIATE;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Error;
					break;
				case PrireNor.PM.BPMN.ElementType.CancelIntermediate:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.INTERMEDIATE;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Cancel;
					break;
				case PrireNor.PM.BPMN.ElementType.CompensateIntermediate:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.INTERMEDIATE;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Compensate;
					break;
				case PrireNor.PM.BPMN.ElementType.ConditionalIntermediate:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.INTERMEDIATE;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Conditional;
					break;
				case PrireNor.PM.BPMN.ElementType.LinkIntermediate:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.INTERMEDIATE;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Link;
					break;
				case PrireNor.PM.BPMN.ElementType.SignalIntermediate:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.INTERMEDIATE;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Signal;
					break;
				// End events use EventType.END, including Timer and Terminate details; for
				// example, TerminateEnd gives FLOW_OBJECT, EVENT, END, Terminate.
				case PrireNor.PM.BPMN.ElementType.NoneEnd:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.END;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.None;
					break;
				case PrireNor.PM.BPMN.ElementType.MessageEnd:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.END;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Message;
					break;
				case PrireNor.PM.BPMN.ElementType.TimerEnd:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.END;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Timer;
					break;
				case PrireNor.PM.BPMN.ElementType.CompensateEnd:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.END;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Compensate;
					break;
				case PrireNor.PM.BPMN.ElementType.EscalationEnd:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.END;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Escalation;
					break;
				case PrireNor.PM.BPMN.ElementType.TerminateEnd:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.END;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Terminate;
					break;
				case PrireNor.PM.BPMN.ElementType.ConditionalEnd:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.END;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Conditional;
					break;
				case PrireNor.PM.BPMN.ElementType.ErrorEnd:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.END;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Error;
					break;
				case PrireNor.PM.BPMN.ElementType.CancelEnd:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.END;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Cancel;
					break;
				case PrireNor.PM.BPMN.ElementType.SignalEnd:
					tmpDescriptor.Type = GraphicalElementType.FLOW_OBJECT;
					tmpDescriptor.FlowObjectDescription = new FlowObjectDescriptor();
					tmpDescriptor.FlowObjectDescription.Type = FlowObjectType.EVENT;
					tmpDescriptor.FlowObjectDescription.EventDescription = new EventDescriptor();
					tmpDescriptor.FlowObjectDescription.EventDescription.Type = EventType.END;
					tmpDescriptor.FlowObjectDescription.EventDescription.EventDetailType = EventDetailType.Signal;
					break;
				// Connecting objects set only ConnectingObjectDescription; no flow-object
				// descriptor is created for them.
				case PrireNor.PM.BPMN.ElementType.SequenceFlow:
					tmpDescriptor.Type = GraphicalElementType.CONNECTING_OBJECT;
					tmpDescriptor.ConnectingObjectDescription = ConnectingObjectType.SEQUENCE_FLOW;
					break;
				case PrireNor.PM.BPMN.ElementType.MessageFlow:
					tmpDescriptor.Type = GraphicalElementType.CONNECTING_OBJECT;
					tmpDescriptor.ConnectingObjectDescription = ConnectingObjectType.MESSAGE_FLOW;
					break;
				case PrireNor.PM.BPMN.ElementType.Association:
					tmpDescriptor.Type = GraphicalElementType.CONNECTING_OBJECT;
					tmpDescriptor.ConnectingObjectDescription = ConnectingObjectType.ASSOCIATION;
					break;
			}
			// Any element type with no case above, including the enum default when no type was
			// set, returns the descriptor exactly as its constructor built it.
			return tmpDescriptor;
		}
	}
}
