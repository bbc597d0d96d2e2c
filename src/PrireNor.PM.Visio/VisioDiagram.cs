/*
 * Converts between a Visio page and a BusinessProcessDiagram in both directions. For import,
 * ProcessDiagramForImport sorts the page's shapes by master name into five lists (pools, lanes,
 * milestones, flow shapes, connectors). GetDiagram then turns those lists into model pools, lanes,
 * milestones, elements and connecting objects, and uses a GUID-keyed map so each connector can
 * find its endpoints. For export, BuildVisioDiagram creates Visio shapes from a diagram or an
 * embedded subprocess: all shapes first, then connectors glued to them through an id-keyed map.
 * Coordinates flip the Y axis against the page height, and many branches depend on the default
 * stencil name. GetDiagram needs ProcessDiagramForImport to have run first, and GetContainerPool
 * relies on the poolCorrelation entries that GetDiagram adds while it creates pools.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using PrireNor.PM.BusinessLogic;
using PrireNor.PM.BusinessEntities;
using PrireNor.PM.BusinessLogic.Command;
using PrireNor.PM.BPMN;

using PrireNor.PM.BusinessLogic.Framework;
using PrireNor.PM.Util;

namespace PrireNor.PM.Visio
{
	using Visio = Microsoft.Office.Interop.Visio;

	/// <summary>
	/// Wraps a Visio page as a business process diagram.
	/// </summary>
	public class VisioDiagram
	{
		#region Fields

		Visio.Page page;
		/// <summary>
		/// The page sheet, read once on first use of Shape and cached here; the page size cells are
		/// read from it.
		/// </summary>
		Visio.Shape shape;

		/// <summary>
		/// Every cell read and write in this class uses points, so the model's coordinates are
		/// point values.
		/// </summary>
		public const short Units = (short)Visio.VisUnitCodes.visPoints;
		/// <summary>
		/// Passed as the rounding argument of each get_ResultInt call here.
		/// </summary>
		public const short Rounded = 2;

		VisioDocument document;

		List<VisioPool> pools = new List<VisioPool>();
		/// <summary>
		/// Maps the Visio GUID of each imported pool shape to the model Pool that GetDiagram
		/// created for it. GetContainerPool resolves lanes and milestones through this map.
		/// </summary>
		Dictionary<string, Pool> poolCorrelation = new Dictionary<string, Pool>();
		List<VisioLane> lanes = new List<VisioLane>();
		List<VisioMilestone> milestones = new List<VisioMilestone>();
		List<VisioShape> shapes = new List<VisioShape>();
		List<VisioTransition> lines = new List<VisioTransition>();
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the page.
		/// </summary>
		/// <value>The page.</value>
		public Visio.Page Page
		{
			get { return page; }
		}

		/// <summary>
		/// Gets the shape.
		/// </summary>
		/// <value>The shape.</value>
		public Visio.Shape Shape
		{
			get
			{
				if (shape == null)
				{
					shape = page.PageSheet;
				}
				return shape;
			}
		}

		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		/// <value>The size.</value>
		public Size Size
		{
			get
			{
				Visio.Cell w = Shape.get_Cells("PageWidth");
				Visio.Cell h = Shape.get_Cells("PageHeight");
				// Read again on every access. Its Height is the reference for every Y flip in this
				// class: a Visio Y of 100 on a 600-point page becomes a model Y of 500, before the
				// half-height adjustment.
				int width = w.get_ResultInt(VisioDiagram.Units, VisioDiagram.Rounded);
				int height = h.get_ResultInt(VisioDiagram.Units, VisioDiagram.Rounded);
				return new Size(width, height);
			}
			set
			{
				Visio.Cell w = Shape.get_Cells("PageWidth");
				Visio.Cell h = Shape.get_Cells("PageHeight");
				// Writes whole points into the page sheet, so the page is resized in place.
				w.set_ResultFromInt(VisioDiagram.Units, value.Width);
				h.set_ResultFromInt(VisioDiagram.Units, value.Height);
			}
		}

		/// <summary>
		/// Gets or sets the document.
		/// </summary>
		/// <value>The document.</value>
		public VisioDocument Document
		{
			get { return document; }
		}

		/// <summary>
		/// Gets or sets the pools.
		/// </summary>
		/// <value>The pools.</value>
		public List<VisioPool> Pools
		{
			get { return pools; }
			set { pools = value; }
		}

		/// <summary>
		/// Gets or sets the lanes.
		/// </summary>
		/// <value>The lanes.</value>
		public List<VisioLane> Lanes
		{
			get { return lanes; }
			set { lanes = value; }
		}

		/// <summary>
		/// Gets or sets the milestones.
		/// </summary>
		/// <value>The milestones.</value>
		public List<VisioMilestone> Milestones
		{
			get { return milestones; }
			set { milestones = value; }
		}

		/// <summary>
		/// Gets or sets the shapes.
		/// </summary>
		/// <value>The shapes.</value>
		public List<VisioShape> Shapes
		{
			get { return shapes; }
			set { shapes = value; }
		}

		/// <summary>
		/// Gets or sets the lines.
		/// </summary>
		/// <value>The lines.</value>
		public List<VisioTransition> Lines
		{
			get { return lines; }
			set { lines = value; }
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="VisioDiagram"/> class.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <param name="page">The page.</param>
		public VisioDiagram(VisioDocument document, Visio.Page page)
		{
			// The lists start empty and are filled only by ProcessDiagramForImport or
			// BuildVisioDiagram.
			this.document = document;
			this.page = page;
		}

		#region Process diagram for import

		/// <summary>
		/// Processes the diagram for import.
		/// </summary>
		public void ProcessDiagramForImport()
		{
			// Emptying the lists first keeps a repeated import from adding the same shapes twice.
			this.clearArrays();
			// Page.Shapes holds only top-level shapes, so shapes inside groups are not classified
			// here. Shapes without a master are skipped.
			foreach (Visio.Shape shape in this.Page.Shapes)
			{
				if (shape.Master != null)
				{
					string masterName = string.Empty;
					// For these four stencils the local master Name is matched. For any other
					// stencil the universal NameU is matched, falling back to Name when NameU is
					// empty.
					if (this.Document.Application.StencilManager.DefaultVisioStencilName == "ITP Process Modeler"
					    || this.Document.Application.StencilManager.DefaultVisioStencilName == "iServer BPMN"
					    || this.Document.Application.StencilManager.DefaultVisioStencilName == "Frapu BPMN"
					    || (this.Document.Application.StencilManager.DefaultVisioStencilName == "Community BPMN"))
					{
						masterName = shape.Master.Name;
					}
					else
					{
						masterName = string.IsNullOrEmpty(shape.Master.NameU) ? shape.Master.Name : shape.Master.NameU;
					}

					ElementType elementType = this.Document.Application.StencilManager.GetBPMNElementType(masterName);
					// Element types not listed below fall through without being stored, so such
					// shapes take no part in GetDiagram.
					switch (elementType)
					{
						case ElementType.Pool:
							this.pools.Add(new VisioPool(this.Document, this, shape, elementType));
							break;
						case ElementType.Lane:
							this.lanes.Add(new VisioLane(this.Document, this, shape, elementType));
							break;
						case ElementType.Milestone:
							this.milestones.Add(new VisioMilestone(this.Document, this, shape, elementType));
							break;
						// Data objects, groups and annotations are stored with tasks, events and
						// gateways and are handled as flow shapes later.
						case ElementType.DataObject:
						case ElementType.Group:
						case ElementType.Annotation:
						case ElementType.NoneTask:
						case ElementType.UserTask:
						case ElementType.SendTask:
						case ElementType.ReceiveTask:
						case ElementType.ScriptTask:
						case ElementType.ServiceTask:
						case ElementType.BusinessRuleTask:
						case ElementType.ManualTask:
						case ElementType.EmbeddedSubProcess:
						case ElementType.ReusableSubProcess:
						case ElementType.EventSubProcess:
						case ElementType.DataBasedGateway:
						case ElementType.InclusiveGateway:
						case ElementType.ParallelGateway:
						case ElementType.ComplexGateway:
						case ElementType.EventBasedGateway:
						case ElementType.NoneStart:
						case ElementType.MessageStart:
						case ElementType.TimerStart:
						case ElementType.EscalationStart:
						case ElementType.ConditionalStart:
						case ElementType.SignalStart:
						case ElementType.NoneIntermediate:
						case ElementType.MessageIntermediate:
						case ElementType.ErrorIntermediate:
						case ElementType.CancelIntermediate:
						case ElementType.CompensateIntermediate:
						case ElementType.ConditionalIntermediate:
						case ElementType.LinkIntermediate:
						case ElementType.SignalIntermediate:
						case ElementType.NoneEnd:
						case ElementType.MessageEnd:
						case ElementType.TimerEnd:
						case ElementType.CompensateEnd:
						case ElementType.EscalationEnd:
						case ElementType.TerminateEnd:
						case ElementType.ConditionalEnd:
						case ElementType.ErrorEnd:
						case ElementType.CancelEnd:
						case ElementType.SignalEnd:
							this.shapes.Add(new VisioShape(this.Document, this, shape, elementType));
							break;
						// All three connector kinds go to lines. Their endpoints are resolved
						// later from the shape's Connects.
						case ElementType.SequenceFlow:
						case ElementType.MessageFlow:
						case ElementType.Association:
							this.lines.Add(new VisioTransition(this.Document, this, shape, elementType));
							break;
					}
				}
			}
		}
		#endregion

		#region Read diagram to draw

		/// <summary>
		/// Gets the diagram.
		/// </summary>
		/// <returns></returns>
		public BusinessProcessDiagram GetDiagram()
		{
			// Maps a Visio GUID to the model element built for it. Only pools and flow shapes are
			// entered, so connectors glued to lanes or milestones get no endpoint. Add throws if
			// two shapes share a GUID.
			Dictionary<string, GraphicalElement> elements = new Dictionary<string, GraphicalElement>();
			BusinessProcessDiagram diagram = new BusinessProcessDiagram();
			diagram.Name = this.page.Name;

			#region Create Pools

			for (int i = 0; i < this.pools.Count; i++)
			{
				VisioPool visioPool = this.pools[i];
				Pool pool = new Pool();

				// 3 lanes and 2 lanes pools treat in a diferent way
				if (Document.Application.StencilManager.DefaultVisioStencilName == "Community BPMN")
				{
					// For Community BPMN, only the two- and three-lane pool masters keep their
					// width and height. Any other pool master is treated as rotated: a Visio size
					// of 200x800 becomes a model width of 800 and a height of 200.
					if (visioPool.Shape.Master.Name == "Pool, 2 lanes" || visioPool.Shape.Master.Name == "Pool, 3 lanes")
					{
						pool.GraphicalProperties.Width = visioPool.Size.Width;
						pool.GraphicalProperties.Height = visioPool.Size.Height;
					}
					else
					{
						pool.GraphicalProperties.Width = visioPool.Size.Height;
						pool.GraphicalProperties.Height = visioPool.Size.Width;
					}

				}
				else
				{
					pool.GraphicalProperties.Width = visioPool.Size.Width;
					pool.GraphicalProperties.Height = visioPool.Size.Height;
				}

				// How Location is read depends on the stencil. For iServer BPMN, X is taken as the
				// left edge and Y as the centre. For Visio Basic Flowchart, X is taken as is and
				// the flipped Y is shifted down 50 points. Otherwise Location is the centre: a
				// centre X of 400 with a width of 700 gives a left edge of 50.
				if (Document.Application.StencilManager.DefaultVisioStencilName == "iServer BPMN")
				{
					pool.GraphicalProperties.X = visioPool.Location.X;
					pool.GraphicalProperties.Y = this.Size.Height - visioPool.Location.Y - pool.GraphicalProperties.Size.Height / 2f;
				}
				else
				{
					if (Document.Application.StencilManager.DefaultVisioStencilName == "Visio Basic Flowchart")
					{
						pool.GraphicalProperties.X = visioPool.Location.X;
						pool.GraphicalProperties.Y = this.Size.Height - visioPool.Location.Y + 50;
					}
					else
					{
						pool.GraphicalProperties.X = visioPool.Location.X - pool.GraphicalProperties.Size.Width / 2f;
						pool.GraphicalProperties.Y = this.Size.Height - visioPool.Location.Y - pool.GraphicalProperties.Size.Height / 2f;
					}
				}

				pool.Name = visioPool.Text;
				diagram.Pools.Add(pool);
				// The indexer overwrites any earlier pool with the same GUID, but the elements.Add
				// on the next line throws on it.
				this.poolCorrelation[visioPool.VisioGuid] = pool;
				elements.Add(visioPool.VisioGuid, pool);
			}

			// For visio_new iTP flav. Lanes have to be ordenated with visio orientation to be correctly sized
			if (Document.Application.StencilManager.DefaultVisioStencilName == "Visio Basic Flowchart")
			{
				// Sorting by descending Visio Y puts the lane highest on the page first, which the
				// stacking loop below needs.
				this.Lanes.Sort(delegate(VisioLane lane1, VisioLane lane2)
				{
					return lane2.Location.Y.CompareTo(lane1.Location.Y);
				});
			}
			
			// Lanes are stacked in list order inside their pool, not placed at their Visio Y. The
			// first lane gets Y 0 and each later lane starts where the previous one ends: heights
			// 100 and 150 give Y values 0 and 100. X 50 and width pool width minus 50 leave a
			// 50-point strip at the pool's left. Lanes outside every pool are dropped.
			for (int i = 0; i < this.lanes.Count; i++)
			{
				VisioLane visioLane = this.lanes[i];
				Lane lane = new Lane();
				lane.Name = visioLane.Text;
				Pool pool = GetContainerPool(visioLane);
				if (pool != null)
				{
					lane.GraphicalProperties.X = 50;
					lane.GraphicalProperties.Width = pool.GraphicalProperties.Width - 50;
					lane.GraphicalProperties.Height = visioLane.Size.Height;

					if (pool.Lanes.Count == 0)
					{
						lane.GraphicalProperties.Y = 0;
					}
					else
					{
						Lane lastLane = pool.Lanes[pool.Lanes.Count - 1];
						lane.GraphicalProperties.Y = lastLane.GraphicalProperties.Y + lastLane.GraphicalProperties.Height;
					}

					pool.Lanes.Add(lane);
				}
			}

			#region Create Milestones

			// Each milestone spans its pool's full height from Y 0. Only X and width come from
			// Visio, and X is shifted left 50 points for Visio Basic Flowchart. Milestones outside
			// every pool are dropped.
			for (int i = 0; i < this.milestones.Count; i++)
			{
				VisioMilestone visioMilestone = this.milestones[i];
				Milestone milestone = new Milestone();
				milestone.Name = visioMilestone.Text;
				Pool pool = GetContainerPool(visioMilestone);
				if (pool != null)
				{
					milestone.GraphicalProperties.Y = 0;
					if (Document.Application.StencilManager.DefaultVisioStencilName == "Visio Basic Flowchart")
					{
						milestone.GraphicalProperties.X = visioMilestone.Location.X - 50;
					}
					else
					{
						milestone.GraphicalProperties.X = visioMilestone.Location.X;
					}
					milestone.GraphicalProperties.Width = visioMilestone.Size.Width;
					milestone.GraphicalProperties.Height = pool.GraphicalProperties.Height;

					pool.Milestones.Add(milestone);
				}
			}

			#endregion

			// A pool with no visible boundary, added after the imported pools. It receives the
			// shapes and connectors that no pool's area contains.
			Pool mainPool = new Pool();
			mainPool.MainPool = true;
			mainPool.BoundaryVisible = false;
			diagram.Pools.Add(mainPool);

			#endregion

			for (int i = 0; i < this.shapes.Count; i++)
			{
				VisioShape visioShape = this.shapes[i];

				GraphicalElementDescriptor descriptor = visioShape.GetGraphicalElementDescriptor();
				GraphicalElement element = ElementFactory.GetElementFactory().Create(descriptor);

				Point point = visioShape.Location;
				Size size = visioShape.Size;

				// Only activities, groups and annotations take their size from Visio. Other
				// elements keep the size the factory gave them, and that size is also used to turn
				// the Visio centre into a top-left corner.
				if (element is Activity || element is Group || element is Annotation)
				{
					element.GraphicalProperties.Size = new SizeF(size.Width, size.Height);
				}
				// Example: page height 600, Visio centre (300, 200), size 100x60 gives a model
				// location of (250, 370), since 600 - 200 - 30 = 370.
				element.GraphicalProperties.Location = new PointF(point.X - element.GraphicalProperties.Size.Width / 2f, this.Size.Height - point.Y - element.GraphicalProperties.Size.Height / 2f);

				// The owning pool is chosen from the element's top-left corner.
				Pool pool = CommandHelper.GetPoolFromLocation(diagram, element.GraphicalProperties.Location);
				if (pool == null)
				{
					pool = diagram.GetMainPool();
				}

				pool.ProcessRef.GraphicalElements.Add(element);
				// Entered only after the element is placed, so connectors processed below can
				// resolve it as an endpoint.
				elements.Add(visioShape.VisioGuid, element);

				// Annotations keep the shape text in Text; every other element gets it as Name.
				if (element is Annotation)
				{
					Annotation annotation = element as Annotation;
					annotation.Text = visioShape.Text;
				}
				else
				{
					element.Name = visioShape.Text;
				}
			}

			for (int i = 0; i < this.lines.Count; i++)
			{
				VisioTransition visioTransition = this.lines[i];
				GraphicalElement source = null;
				GraphicalElement target = null;
				// Each Connect is one glued end of the connector. ToSheet may be a sub-shape, so
				// the loop climbs ContainingShape until it reaches the page sheet (ID 0). The
				// resulting GUID is then that of the top-level shape, which is the one recorded in
				// elements.
				foreach (Visio.Connect c in visioTransition.Shape.Connects)
				{
					Visio.VisFromParts fromPart = (Visio.VisFromParts)c.FromPart;
					Visio.Shape shapeToConnect = c.ToSheet;
					Visio.Shape container = shapeToConnect.ContainingShape;
					while (container != null && container.ID != 0)
					{
						shapeToConnect = container;
						container = shapeToConnect.ContainingShape;
					}
					// visGetOrMakeGUID gives the shape a GUID if it has none, so this lookup can
					// change the document.
					string guid = shapeToConnect.get_UniqueID((short)Visio.VisUniqueIDArgs.visGetOrMakeGUID);
					// The begin end becomes the source and the end end the target. An endpoint not
					// in elements stays null, and if several connects hit the same end, the last
					// one found wins.
					if (fromPart == Visio.VisFromParts.visBegin)
					{
						if (elements.ContainsKey(guid))
						{
							source = elements[guid];
						}
					}
					else if (fromPart == Visio.VisFromParts.visEnd)
					{
						if (elements.ContainsKey(guid))
						{
							target = elements[guid];
						}
					}
				}

				GraphicalElementDescriptor descriptor = visioTransition.GetGraphicalElementDescriptor();
				ConnectingObject element = ElementFactory.GetElementFactory().Create(descriptor) as ConnectingObject;
				element.Name = visioTransition.Text;

				if (source != null)
				{
					element.SourceRef = source;
				}
				if (target != null)
				{
					element.TargetRef = target;
				}

				// The connector joins the pool that contains its source's location. A connector
				// with no resolved source is not added to any pool and so does not appear in the
				// returned diagram.
				if (element.SourceRef != null)
				{
					Pool pool = CommandHelper.GetPoolFromLocation(diagram, element.SourceRef.GraphicalProperties.Location);
					if (pool == null)
					{
						pool = diagram.GetMainPool();
					}

					pool.ProcessRef.GraphicalElements.Add(element);
				}
			}

			return diagram;
		}
		#endregion

		#region Build Visio Diagram to Draw

		/// <summary>
		/// Builds the visio diagram.
		/// </summary>
		/// <param name="bpd">The business process diagram.</param>
		public void BuildVisioDiagram(BusinessProcessDiagram bpd)
		{
			// Maps a model element id, as a string, to the Visio shape drawn for it, so the
			// connector pass can glue each line to shapes from any pool.
			Dictionary<string, VisioShape> dictionary = new Dictionary<string, VisioShape>();
			#region Create Pools

			// The main pool gets no Visio shape and no lanes, but its elements are still drawn
			// below.
			foreach (Pool pool in bpd.Pools)
			{
				if (!pool.MainPool)
				{
					Visio.Master masterPool = this.Document.Application.StencilManager.GetVisioMaster(pool);

					// A pool without a master is skipped, but its lanes and elements are still
					// drawn.
					if (masterPool != null)
					{
						// Model top-left turns into a Visio centre with Y flipped. Location (50,
						// 50), size 700x200 on a 600-point page gives centre (400, 450). Each part
						// is cast to int on its own, so fractions are truncated.
						VisioPool visioPool = new VisioPool(this.Document, this, masterPool, pool.Name,
						                                    new Point((int) pool.GraphicalProperties.Location.X + (int) (pool.GraphicalProperties.Size.Width/2f),
						                                              this.Size.Height - (int) pool.GraphicalProperties.Location.Y -
						                                              (int) (pool.GraphicalProperties.Size.Height/2f)),
						                                    new Size((int) pool.GraphicalProperties.Size.Width,
						                                             (int) pool.GraphicalProperties.Size.Height));

						this.pools.Add(visioPool);
					}

					foreach (Lane lane in pool.Lanes)
					{
						Visio.Master masterLane = this.Document.Application.StencilManager.GetVisioMaster(lane);

						if (masterLane != null)
						{
							VisioLane visioLane = new VisioLane(this.Document, this, masterLane, lane.Name,
							                                    new Point((int) lane.GraphicalProperties.Location.X + (int) (lane.GraphicalProperties.Size.Width/2f),
							                                              this.Size.Height - (int) lane.GraphicalProperties.Location.Y - (int) (lane.GraphicalProperties.Size.Height/2f)),
							                                    new Size((int) lane.GraphicalProperties.Size.Width,
							                                             (int) lane.GraphicalProperties.Size.Height));

							this.lanes.Add(visioLane);
						}
					}
				}

				foreach (GraphicalElement e in pool.ProcessRef.GraphicalElements)
				{
					if (!(e is ConnectingObject))
					{
						Visio.Master master = this.Document.Application.StencilManager.GetVisioMaster(e);

						if (master != null)
						{
							VisioShape visioShape = new VisioShape(this.Document, this, master, e.Name,
							                                       new Point((int) e.GraphicalProperties.Location.X + (int) (e.GraphicalProperties.Size.Width/2f),
							                                                 this.Size.Height - (int) e.GraphicalProperties.Location.Y -
							                                                 (int) (e.GraphicalProperties.Size.Height/2f)),
							                                       new Size((int) e.GraphicalProperties.Size.Width,
							                                                (int) e.GraphicalProperties.Size.Height));

							if (e is Annotation)
							{
								Annotation annotation = e as Annotation;
								visioShape.Text = annotation.Text;
							}

							this.shapes.Add(visioShape);
							// If two elements share an id, the first shape drawn keeps the entry.
							if (!dictionary.ContainsKey(e.Id.Id.ToString()))
							{
								dictionary.Add(e.Id.Id.ToString(), visioShape);
							}
						}
					}
				}
			}

			// Groups come from the diagram itself rather than from a pool and are drawn after all
			// pools, with the same centre conversion.
			foreach (GraphicalElement group in bpd.Groups)
			{
				Visio.Master masterGroup = this.Document.Application.StencilManager.GetVisioMaster(group);
				if (masterGroup != null)
				{
					VisioShape visioGroup = new VisioShape(this.Document, this, masterGroup, group.Name,
					                                   new Point((int) group.GraphicalProperties.Location.X + (int) (group.GraphicalProperties.Size.Width/2f),
					                                             this.Size.Height - (int) group.GraphicalProperties.Location.Y -
					                                             (int) (group.GraphicalProperties.Size.Height/2f)),
					                                   new Size((int) group.GraphicalProperties.Size.Width,
					                                            (int) group.GraphicalProperties.Size.Height));
					this.shapes.Add(visioGroup);

					if (!dictionary.ContainsKey(group.Id.Id.ToString()))
					{
						dictionary.Add(group.Id.Id.ToString(), visioGroup);
					}
				}
			}

			#endregion

			#region Create Shapes

			// A second pass over the pools, after every shape exists, so a connector can reach a
			// shape drawn from another pool or from the groups.
			foreach (Pool pool in bpd.Pools)
			{
				foreach (GraphicalElement le in pool.ProcessRef.GraphicalElements)
				{
					if (le is ConnectingObject)
					{
						ConnectingObject connecting = le as ConnectingObject;
						Visio.Master master = this.Document.Application.StencilManager.GetVisioMaster(le);
						if (master != null)
						{
							VisioShape source = null;
							if (connecting.SourceRef != null)
							{
								if (dictionary.ContainsKey(connecting.SourceRef.Id.Id.ToString()))
								{
									source = dictionary[connecting.SourceRef.Id.Id.ToString()];
								}
							}

							VisioShape target = null;
							if (connecting.TargetRef != null)
							{
								if (dictionary.ContainsKey(connecting.TargetRef.Id.Id.ToString()))
								{
									target = dictionary[connecting.TargetRef.Id.Id.ToString()];
								}
							}

							// An endpoint with no drawn shape is passed as null, so that end of
							// the line is left unglued.
							VisioTransition visioTransition = new VisioTransition(this.Document, this, master, connecting.Name,
							                                                      source == null ? null : source.Shape,
							                                                      target == null ? null : target.Shape);

							this.lines.Add(visioTransition);
						}
					}
				}
			}
			#endregion

			// Only the local map is emptied. The shapes and lines stay in this object's lists.
			dictionary.Clear();
		}

		/// <summary>
		/// Builds the visio diagram.
		/// </summary>
		/// <param name="subprocess">The subprocess.</param>
		public void BuildVisioDiagram(EmbeddedSubProcess subprocess)
		{
			// Same two-pass scheme as the diagram overload but with no pools or lanes. Groups and
			// elements are drawn first and keyed by id, then the connectors are drawn.
			Dictionary<string, VisioShape> dictionary = new Dictionary<string, VisioShape>();

			#region Create Shapes

			foreach (GraphicalElement group in subprocess.Groups)
			{
				Visio.Master masterGroup = this.Document.Application.StencilManager.GetVisioMaster(group);
				if (masterGroup != null)
				{
					VisioShape visioGroup = new VisioShape(this.Document, this, masterGroup, group.Name,
					                                       new Point((int) group.GraphicalProperties.Location.X + (int) (group.GraphicalProperties.Size.Width/2f),
					                                                 this.Size.Height - (int) group.GraphicalProperties.Location.Y - (int) (group.GraphicalProperties.Size.Height/2f)),
					                                       new Size((int) group.GraphicalProperties.Size.Width,
					                                                (int) group.GraphicalProperties.Size.Height));
					this.shapes.Add(visioGroup);

					if (!dictionary.ContainsKey(group.Id.Id.ToString()))
					{
						dictionary.Add(group.Id.Id.ToString(), visioGroup);
					}
				}
			}

			foreach (GraphicalElement e in subprocess.GraphicalElements)
			{
				if (!(e is ConnectingObject))
				{
					Visio.Master master = this.Document.Application.StencilManager.GetVisioMaster(e);
					if (master != null)
					{
						VisioShape visioShape = new VisioShape(this.Document, this, master, e.Name,
						                                       new Point((int) e.GraphicalProperties.Location.X + (int) (e.GraphicalProperties.Size.Width/2f),
						                                                 this.Size.Height - (int) e.GraphicalProperties.Location.Y - (int) (e.GraphicalProperties.Size.Height/2f)),
						                                       new Size((int) e.GraphicalProperties.Size.Width,
						                                                (int) e.GraphicalProperties.Size.Height));
						this.shapes.Add(visioShape);

						if (!dictionary.ContainsKey(e.Id.Id.ToString()))
						{
							dictionary.Add(e.Id.Id.ToString(), visioShape);
						}
					}
				}
			}

			#endregion

			#region Create Lines

			foreach (GraphicalElement le in subprocess.GraphicalElements)
			{
				if (le is ConnectingObject)
				{
					ConnectingObject connecting = le as ConnectingObject;
					Visio.Master master = this.Document.Application.StencilManager.GetVisioMaster(le);
					if (master != null)
					{
						VisioShape source = null;
						if (connecting.SourceRef != null)
						{
							if (dictionary.ContainsKey(connecting.SourceRef.Id.Id.ToString()))
							{
								source = dictionary[connecting.SourceRef.Id.Id.ToString()];
							}
						}

						VisioShape target = null;
						if (connecting.TargetRef != null)
						{
							if (dictionary.ContainsKey(connecting.TargetRef.Id.Id.ToString()))
							{
								target = dictionary[connecting.TargetRef.Id.Id.ToString()];
							}
						}

						VisioTransition visioTransition = new VisioTransition(this.Document, this, master, connecting.Name,
						                                                      source == null ? null : source.Shape,
						                                                      target == null ? null : target.Shape);

						this.lines.Add(visioTransition);
					}
				}
			}

			#endregion

			dictionary.Clear();
		}
		#endregion

		/// <summary>
		/// Clears the arrays.
		/// </summary>
		private void clearArrays()
		{
			// poolCorrelation is left as it is.
			this.pools.Clear();
			this.lanes.Clear();
			this.milestones.Clear();
			this.shapes.Clear();
			this.lines.Clear();
		}

		/// <summary>
		/// Gets the container pool.
		/// </summary>
		/// <param name="swimlane">shape.</param>
		/// <returns></returns>
		private Pool GetContainerPool(VisioShape swimlane)
		{
			// Hit-tests the given shape's Location against each imported pool's box in Visio
			// coordinates and returns the first match. For the default case a pool centre of (400,
			// 300) and size 700x200 give a box of x 50–750 and y 200–400, so a lane at (410, 350)
			// matches. For Visio Basic Flowchart the pool's Location is taken as the box corner,
			// with Y flipped against the page height.
			for (int i = 0; i < this.pools.Count; i++)
			{
				int x, y;
				VisioPool pool = this.pools[i];

				if (document.Application.StencilManager.DefaultVisioStencilName == "Visio Basic Flowchart")
				{
					x = pool.Location.X;
					y = this.Size.Height - pool.Location.Y;
				}
				else
				{
					x = pool.Location.X - (pool.Size.Width / 2);
					y = pool.Location.Y - (pool.Size.Height / 2);
				}
				

				if (swimlane.Location.X >= x
				    && swimlane.Location.X <= x + pool.Size.Width
				    && swimlane.Location.Y >= y
				    && swimlane.Location.Y <= y + pool.Size.Height)
				{
					// Throws if GetDiagram has not yet added this pool's GUID to poolCorrelation,
					// which is why pools are created before lanes and milestones.
					return this.poolCorrelation[pool.VisioGuid];
				}
			}

			// Null tells GetDiagram to drop the lane or milestone.
			return null;
		}

	}
}
