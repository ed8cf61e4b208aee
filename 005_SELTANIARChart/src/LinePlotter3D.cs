/*
 * Draws line series as 3D ribbons: each segment between consecutive points becomes a quadrilateral
 * pushed back and up by a depth offset, and series are stacked from back to front in their order.
 * clipLines can trim a polyline to the Y scale's range, inserting crossing points where a segment
 * leaves or enters it. plotSerie runs three passes over a series. Pass 0 draws ribbon faces and
 * back edges; pass 1 draws the area under the line, the front edges, the points and the hot areas;
 * pass 2 draws the value labels. Screen positions come from the X scale and from the Y scale or
 * the second Y scale.
 */
namespace SELTANIA.RChart
{
	using System;
	using System.Drawing;
	
	public class LinePlotter3D : Plotter
	{
		/// <summary>
		/// When true, both the area polygon and the line are clipped to YScale.min..max, and null Y
		/// values are no longer skipped as gaps when points are connected.
		/// </summary>
		public bool fixedLimits = false;
		/// <summary>
		/// Edge style for the ribbons; when null, a brighter shade of the series color is used for
		/// the call.
		/// </summary>
		public LineStyle border = null;
		/// <summary>
		/// Pixels taken off each ribbon's depth, applied only when smaller than the depth share of
		/// one series.
		/// </summary>
		public int interLineSpace = 0;


		/// <summary>
		/// Classes each point as 0 inside, 1 below MinY or 2 above MaxY. The output gets the inside
		/// points plus a point on the limit wherever a segment crosses it. Row 0 holds x and row 1
		/// holds y, and the result has exactly as many columns as points written.
		/// </summary>
		protected double [,] clipLines( double [,] Points, double MaxY, double MinY ) {
			int final_point_index;
			int start_point_index;
			// At most one point is written for the first input point and two for each later one,
			// so twice the input length always fits.
			double [,] segment_of_line = new double [2, Points.GetLength( 1 ) * 2];
			int output_pointer_pointer;

			if ( Points.GetLength( 1 ) == 0 )
				return Points;

			final_point_index = 0;
			start_point_index = 0;

			output_pointer_pointer = 0;

			// An outside first point is dropped; a crossing point is added later if the next
			// segment enters the range.
			if ( Points[1, 0] < MinY ) start_point_index = 1;
			if ( Points[1, 0] > MaxY ) start_point_index = 2;

			if ( 0 == start_point_index ) {
				segment_of_line[0, 0] = Points[0, 0];
				segment_of_line[1, 0] = Points[1, 0];
				output_pointer_pointer++;
			}

			for (int i = 1; i < Points.GetLength(1); i++) {

				final_point_index = 0;

				if ( Points[1, i] < MinY ) final_point_index = 1;
				if ( Points[1, i] > MaxY ) final_point_index = 2;

				//  Si ambos estan dentro entonces los agregamos y no nos metmos en ningun if
				if ((final_point_index == 0) && (start_point_index == 0)) {
					segment_of_line[0, output_pointer_pointer] = Points[0, i];
					segment_of_line[1, output_pointer_pointer] = Points[1, i];
					output_pointer_pointer++;
				}

				//  Ahora si no estan ambos del mismo lado, vamos a recortar
				//  si estan del mismo lado y ambos estan afuera, no hay nada que hacer
				//  si estan del mismo lado y ambos estan adentro, no hay nada que hacer
				//  si uno esta afuera y otro adentro recortamos
				if ( final_point_index != start_point_index ) {
					// Exactly one end is inside. The limit crossed is MaxY if either end is above
					// it, otherwise MinY.
					if ( ( final_point_index == 0 ) || ( start_point_index == 0 ) ) {
						double border_value;
						if ( ( final_point_index == 2 ) || ( start_point_index == 2) )
							border_value = MaxY;
						else
							border_value = MinY;

						// This is dx/dy, not dy/dx. The two y values differ because their classes
						// differ, so the division is defined. For example, (0,0) to (10,20) with
						// MaxY 10 gives a slope of 0.5 and border_x of 5.
						double slope = ( Points[0, i] - Points[0, i-1] ) / ( Points[1, i] - Points[1, i-1] );

						double border_x = Points[0, i-1] + slope * ( border_value - Points[1, i-1] );

						double last_x = Points[0, i];

						// When the end point is inside, the border point and the end point are
						// written in order of increasing x; when only the start is inside, just
						// the border point is written.
						if ( ( final_point_index == 0 ) && ( last_x < border_x ) ) {
						    segment_of_line[0, output_pointer_pointer] = last_x;
							segment_of_line[1, output_pointer_pointer] = Points[1, i];
							output_pointer_pointer++;
						}
						segment_of_line[0, output_pointer_pointer] = border_x;
						segment_of_line[1, output_pointer_pointer] = border_value;
						output_pointer_pointer++;

						if ((final_point_index == 0) && (last_x >= border_x)) {
						    segment_of_line[0, output_pointer_pointer] = last_x;
							segment_of_line[1, output_pointer_pointer] = Points[1, i];
							output_pointer_pointer++;
						}
				    }
				}
				
				// Both ends are outside on opposite sides, so the segment crosses the whole range
				// and both crossing points are written: the lower limit first when going up, the
				// upper limit first when going down.
				if ( ( final_point_index != start_point_index ) && ( final_point_index != 0 ) && ( start_point_index != 0 ) ) {

					double slope = ( Points[0, i] - Points[0, i-1] ) / ( Points[1, i] - Points[1, i-1] );

					double MaxX = Points[0, i-1] + slope * ( MaxY - Points[1, i-1] );
					double MinX = Points[0, i-1] + slope * ( MinY - Points[1, i-1] );
					if ( final_point_index == 2 ) {
						segment_of_line[0, output_pointer_pointer] = MinX;
						segment_of_line[1, output_pointer_pointer] = MinY;
						++( output_pointer_pointer );
						
						segment_of_line[0, output_pointer_pointer] = MaxX;
						segment_of_line[1, output_pointer_pointer] = MaxY;
						++( output_pointer_pointer );	
					} else {
						segment_of_line[0, output_pointer_pointer] = MaxX;
						segment_of_line[1, output_pointer_pointer] = MaxY;
						++( output_pointer_pointer );

						segment_of_line[0, output_pointer_pointer] = MinX;
						segment_of_line[1, output_pointer_pointer] = MinY;
						output_pointer_pointer++;
					}
				}

				// The current class becomes the start class for the next segment.
				start_point_index = final_point_index;
			}

			// Trims the oversized buffer to the points actually written.
			double [,] new_segment_of_line = new double [2, output_pointer_pointer];
			for (int j = 0; j < output_pointer_pointer; ++( j ) ) {
				new_segment_of_line[0, j] = segment_of_line[0, j];
				new_segment_of_line[1, j] = segment_of_line[1, j];
			}

			return new_segment_of_line;
		} // end of ClipLines

		//------------------------------------------------------------
		//       PLOT 
		//------------------------------------------------------------
		protected override void plotSerie(Graphics g, DataSerie s, int serieSec) {
			LineDataSerie serie;
			int i, sSize = Series.size();
			
			// Hot areas are cleared before the type check, so a series that is not a line series
			// ends up with none.
			s.hotAreas.removeAllElements();

			if (s is LineDataSerie)
				serie = (LineDataSerie) s;
			else
				return;

			int Size = serie.getSize();

			int x, y, last_x=-1, last_y=-1;

			FillStyle fillS;
			FillStyle sideFill;
			FillStyle fillSN;

			// Primero dibujamos solo el fill para que todas las lineas queden arriba
			bool cIsNull = false;

			LineStyle side_border = border;
            // The depth is shared evenly among series, and earlier series sit further back. For
            // example, depth 30 with 3 series gives extra 10, so series 0 is moved by 20, series 1
            // by 10 and series 2 by 0. With interLineSpace 4 the ribbon depth drops to 6, while
            // move keeps the value computed from 10.
            int extra = this.depth/sSize;
			int move = (sSize - (serieSec + 1)) * extra;
			if (interLineSpace < extra) extra -= interLineSpace;
			//draw the fill first
			fillS = new FillStyle(serie.style.color);
			// Three shades come from the series color: the color itself for normal ribbon faces, a
			// darker one for steep faces and the area under the line, and a darker one still for
			// the end cap of that area.
			sideFill = new FillStyle(ColorHelper.darker(fillS.color));
			if (side_border == null) {
				side_border = new LineStyle(1, ColorHelper.brighter(fillS.color),  LineStyle.LINE_NORMAL);
			}
			fillSN = new FillStyle(ColorHelper.darker(ColorHelper.darker(fillS.color)));

            Scale YScale = base.YScale;
            // Series flagged for the second Y axis use Y2Scale when the plotter has one.
            if (s.secondYAxis && Y2Scale != null) YScale = Y2Scale;

			double [,] segment_of_line = new double [2, Size];
			bool [] pointIsGap = new bool [Size];
			
			// Loop pass three
			for (int pass = 0; pass < 3; pass++)
			{
				// pass 0 may have left the line clipped to another length; each pass fills it anew
				segment_of_line = new double [2, Size];

				// The area under the line is drawn only in pass 1, after the ribbon faces of pass
				// 0 and before the front edges and points.
				if ( (serie.fillStyle != null) && (Size > 1) && (pass == 1) )
				{
					// Two extra columns close the area at the first and last x values on
					// YScale.min, so the polygon reaches down to the bottom of the scale at both
					// ends. A null Y counts as 0 here.
					double [,] tmpLine = new double [2, Size+2];

					double valx = 0.0;
				
					for (i = 0; i < Size; i++)
					{
						valx = serie.getElementX(i).getDouble();
                        double valy;

                        if (serie.getElementY(i) == null)
                            valy = 0;
                        else
                            valy = serie.getElementY(i).getDouble();

						if ( i == 0 ) {
							tmpLine[0, 0] = valx;
							tmpLine[1, 0] = YScale.min;
				        }

						tmpLine[0, i+1] = valx;
						tmpLine[1, i+1] = valy;

					}	

					tmpLine[0, Size+1] = valx;
					tmpLine[1, Size+1] = YScale.min;

					// If the data source line does not completely belong
					// to the current (already scaled) graph, then we will
					// have to clip it according to the max and min 
					// Y values taken from the scales

					if ( fixedLimits )
						tmpLine = clipLines(tmpLine, YScale.max, YScale.min);
					
					// Start drawing with appropiate values
					int[,] tmpSLine = new int [2, tmpLine.GetLength(1)];

					for (i = 0; i < tmpLine.GetLength(1); i++)
					{
						int tmpSLinepos =  i;
						// The area sits on the front face of the ribbon, shifted by move only, not
						// by extra.
						tmpSLine[0, tmpSLinepos] = XScale.getScreenCoord(tmpLine[0,i]) + move;
						tmpSLine[1, tmpSLinepos] = YScale.getScreenCoord(tmpLine[1,i]) - move;
					}

					sideFill.drawPolygon(g, tmpSLine);

					int [] sidePounts_x = new int [4];
					int [] sidePounts_y = new int [4];

					// End cap: the last two polygon points (without clipping, the baseline corner
					// and the last data point) joined to the same points pushed back by extra,
					// giving the side face at the right end of the area.
					sidePounts_x[0] = tmpSLine[0, tmpSLine.GetLength(1)-1];
					sidePounts_y[0] = tmpSLine[1, tmpSLine.GetLength(1)-1];
					sidePounts_x[1] = tmpSLine[0, tmpSLine.GetLength(1)-1] + extra;
					sidePounts_y[1] = tmpSLine[1, tmpSLine.GetLength(1)-1] - extra;

					sidePounts_x[2] = tmpSLine[0, tmpSLine.GetLength(1)-2] + extra;
					sidePounts_y[2] = tmpSLine[1, tmpSLine.GetLength(1)-2] - extra;

					sidePounts_x[3] = tmpSLine[0, tmpSLine.GetLength(1)-2];
					sidePounts_y[3] = tmpSLine[1, tmpSLine.GetLength(1)-2];

					fillSN.drawPolygon(g, sidePounts_x, sidePounts_y, 4);
				}
			
				for (i = 0; i < Size; i++)
				{
					double val_x = serie.getElementX(i).getDouble();
					cIsNull = false;
					double val_y = 0;

					if (serie.getElementY(i) == null)
						cIsNull = true;
					else
						val_y = serie.getElementY(i).getDouble();
						
					// With a fill style no point is a gap; otherwise a null Y marks a gap and is
					// plotted as 0.
					if (serie.fillStyle != null)
						cIsNull = false;

					pointIsGap[i] = cIsNull;

					// points, their hot areas and values sit on the series' ribbon, shifted back by its depth
					x = XScale.getScreenCoord(val_x) + move + extra;
					y = YScale.getScreenCoord(val_y) - move - extra;

                    //linea
                    if (serie.style != null)
    					if ( (pass == 0) || (pass == 1) ) {
    						segment_of_line[0, i] = val_x;
    						segment_of_line[1, i] = val_y;
    					}

                    // punto
					if ((serie.drawPoint) && (pass == 1) && (!cIsNull) &&(val_y <= YScale.max) && (val_y >= YScale.min))
					{
                        // Markers and hot areas are made only in pass 1 and only for values within
                        // YScale; the marker is a 6 by 6 square, or the icon offset by 4 pixels.
                        if (serie.icon == null)
						    using (SolidBrush pb = new SolidBrush(serie.pointColor)) g.FillRectangle(pb, new RectangleF(x-3, y-3, 6, 6));
                        else
						    g.DrawImage (serie.icon, x-4, y-4);

						// The hot area is the same 6 by 6 square as the marker and is stored in
						// the series.
						Polygon ha = new Polygon();
						ha.addPoint(x-3, y-3);
						ha.addPoint(x-3, y+3);
						ha.addPoint(x+3, y+3);
						ha.addPoint(x+3, y-3);
						serie.hotAreas.addElement(ha);
					}

                    // valor
					if ( (serie.valueFont != null) && (pass == 2) && (!cIsNull) && (val_y <= YScale.max) && (val_y >= YScale.min))
					{
						string val = serie.doubleToString(val_y);
						// A label from dataLabels replaces the formatted value when one exists for
						// this index.
						if ((serie.dataLabels != null) && (serie.dataLabels.GetLength(0) > i))
							val = serie.dataLabels[i];

						g.DrawString(val,
								serie.valueFont, 
								new SolidBrush(serie.valueColor),
								x + 4, y - 4);
					}

					last_x = x;
					last_y = y;
				}

				
				if (pass == 0 || pass == 1)
				    if (serie.style != null) {
					    // Clipping can change how many points there are, so the indices used
					    // afterward no longer match pointIsGap. Those flags are read only
					    // when fixedLimits is off.
					    if ( fixedLimits )
						    segment_of_line = clipLines(segment_of_line, YScale.max, YScale.min);

					    // Screen coordinates of the line without the ribbon offsets; move and
					    // extra are added when each face is built.
					    int [,] Sline = new int [2, segment_of_line.GetLength(1)];

					    for (i = 0; i < segment_of_line.GetLength(1); i++) {
						    cIsNull = false;
						    if ((!fixedLimits) && (pointIsGap[i]))
							    cIsNull = true;

						    if (!cIsNull) {
							    Sline[0, i] = XScale.getScreenCoord(segment_of_line[0,i]);
							    Sline[1, i] = YScale.getScreenCoord(segment_of_line[1,i]);
						    }
					    }

					    for (i = 1; i < segment_of_line.GetLength(1); i++) {
						    cIsNull = false;
						    if ((!fixedLimits) && ((pointIsGap[i]) || (pointIsGap[i-1]))) 
							    cIsNull = true;
						
						    if (!cIsNull) {
							    bool complest_line = true;
							    // After clipping, two consecutive points on the same limit form a
							    // run along the border, and no ribbon is drawn for that run.
							    if ((fixedLimits) && (segment_of_line[1, i-1] == YScale.max) && (segment_of_line[1, i] == YScale.max) )
								    complest_line = false;

							    if ((fixedLimits) && (segment_of_line[1, i-1] == YScale.min) && (segment_of_line[1, i] == YScale.min))
								    complest_line = false;	

							    if (complest_line) {
								    int [] sidePounts_x = new int [4];
								    int [] sidePounts_y = new int [4];

								    // Corners 0 and 1 are the front edge of the segment, and 3 and
								    // 2 are the same edge pushed back by extra, so the four
								    // corners go around the face in order.
								    sidePounts_x[0] = Sline[0, i-1] + move;
								    sidePounts_y[0] = Sline[1, i-1] - move;
								    sidePounts_x[1] = Sline[0, i] + move;
								    sidePounts_y[1] = Sline[1, i] - move;

								    sidePounts_x[3] = Sline[0, i-1] + move + extra;
								    sidePounts_y[3] = Sline[1, i-1] - move - extra;
								    sidePounts_x[2] = Sline[0, i] + move + extra;
								    sidePounts_y[2] = Sline[1, i] - move - extra;						

								    FillStyle selected = fillS; //fill color
								    bool conCambio = false;

								    double slope = Math.Abs((double)(sidePounts_y[0] - sidePounts_y[1]) / (sidePounts_x[1] - sidePounts_x[0])); // angle of the orientation of the transparent face
								    // if there is not inflection of the polygon
								    if (pass == 0) {
									    if (conCambio)
										    side_border.draw(g, sidePounts_x[2], sidePounts_y[2], sidePounts_x[3], sidePounts_y[3]);
								    }
								    // Screen y grows downward, so this picks segments that rise to
								    // the right more steeply than 45 degrees. Their face takes the
								    // darker side color and, in pass 1, loses its left end edge.
								    if (((sidePounts_y[0] >= sidePounts_y[1]) && (slope > 1.0))) { //slope < -1 solo si el primero es despues o 45 grados
									    selected = sideFill; //transparent color
									    conCambio = true;
								    }

								    // Pass 0 draws each face and its back edge; pass 1 draws the
								    // front edge and, except on darker faces, the left edge
								    // joining back and front over the area fill.
								    if (pass == 0)
									    selected.drawPolygon(g, sidePounts_x, sidePounts_y, 4);

								    if (pass == 0) {
									    side_border.draw(g, sidePounts_x[2], sidePounts_y[2], sidePounts_x[3], sidePounts_y[3]);
								    }
								    if (pass == 1) {
									    side_border.draw(g, sidePounts_x[0], sidePounts_y[0], sidePounts_x[1], sidePounts_y[1]);
									    if (!conCambio)
										    side_border.draw(g, sidePounts_x[3], sidePounts_y[3], sidePounts_x[0], sidePounts_y[0]);
								    }

							    }
						    }
					    }

				    }

			} // /fin del for pass


		}	// end of plotSerie

	} // end of class LinePlotter3D

} // end of namespace
