/*
 * Holds a dense matrix of doubles with its row and column counts, and offers element access,
 * addition, scalar multiplication, transposition and Gauss-Jordan inversion. Each operation
 * returns a new matrix built with the zero-filled constructor; only setValue changes a matrix in
 * place.
 */
namespace SELTANIA.RChart
{
    /// <summary>
    /// Matrix class
    /// </summary>
    public class RMatrix
    {
        private int rows;
        private int columns;
        private double[,] data;

        public RMatrix(double[,] d, int r, int c)
        {
            rows = r;
            columns = c;
            // Keeps the given array itself, so later changes to d show in the matrix; r and c are
            // not compared with the array's dimensions.
            data = d;
        }

        public RMatrix(int[,] d, int r, int c)
        {
            rows = r;
            columns = c;
            data = new double[rows, columns];

            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    data[i, j] = d[i, j];
                }
            }
        }

        public RMatrix(int prows, int pcolumns)
       {
           rows = prows;
           columns = pcolumns;
           data = new double[rows, columns];
           for (int i = 0; i < rows; i++)
           {
               for (int j = 0; j < columns; j++)
                   data[i, j] = 0;
           }
       }

       public RMatrix add(RMatrix m2)
       {
           RMatrix tmp = new RMatrix(rows, columns);

           // When the sizes differ, the result stays the zero matrix of this matrix's size.
           if (rows == m2.rows && columns == m2.columns)
           {
               for (int i = 0; i < rows; i++)
               {
                   for (int j = 0; j < columns; j++)
                       tmp.data[i, j] = data[i, j] + m2.data[i, j];
               }
           }
           return tmp;
       }

       /// <summary>
       /// inverts a matrix
       /// </summary>
       /// <returns>the inverted matrix</returns>
       public RMatrix invert()
       {
	       double a, aa;
           int i, j, k;
           int n = rows;
	       // Builds the augmented matrix [A | I] with 1-based indices: columns 1..n hold A and
	       // columns n+1..2n hold the identity. n is taken from rows, so the matrix is treated as
	       // square.
	       double [,] B = new double [ n + 1  , 2 * n + 2 ];
	       for (i = 0; i < rows; i++)
		       for (j = 0; j < columns; j++)
                   B[ i + 1 , j + 1 ] = data[i,j];
	
	       int m = 2 * n;
	       for (i = 1; i <= n; i++) {
		       for (j = 1; j <= n; j++)
			       B [ i , j + n ] = 0;
		
		       B [ i , i + n ] = 1;
	       }

	       for (i = 1; i <= n; i++) {
		       // A zero pivot swaps in a lower row that has a value in this column.
		       for (k = i + 1; k <= n && B [ i , i ] == 0; k++)
			       if (B [ k , i ] != 0)
				       for (j = 1; j <= m; j++) {
					       aa = B [ i , j ]; B [ i , j ] = B [ k , j ]; B [ k , j ] = aa;
				       }
		       a = B [ i , i ];
		       // No nonzero pivot is left in this column, so elimination stops and the result is
		       // read from the right half as it stands.
		       if ( a == 0 ) {
			       break;
		       }

		       // Scales the pivot row to 1, then subtracts multiples of it from every other row,
		       // clearing column i. For example, diag(2, 4) becomes rows (1,0 | 0.5,0) and (0,1 |
		       // 0,0.25), so the inverse is diag(0.5, 0.25).
		       for (j = 1; j <= m; j++ )
                   B[i, j] = B[i, j] / a;

		       for (k = 1; k <= n; k++) {
			       if (k - i != 0) {
				       aa = B [ k , i ];
				       for (j = 1; j <= m; j++)
						    B [ k ,j ] = B [ k , j ] - aa * B [ i , j ];
			       }
			
		       }
	       }
	
	       RMatrix res = new RMatrix(rows, columns);

	       // The right half of the augmented matrix now holds the inverse, shifted by the 1-based
	       // offset.
	       for (i = 0; i < rows; i++)
		       for (j = 0; j < columns; j++)
			        res.data[i,j] = B[ i + 1 , j + 1 + n ];


	       return res;
       }

       public RMatrix mult(double v)
       {
           RMatrix tmp = new RMatrix(rows, columns);
           for (int i = 0; i < rows; i++)
               for (int j = 0; j < columns; j++)
                   tmp.data[i,j]=(v)*data[i,j];
           
           return tmp;
       }


       public void setValue(int r, int c, double v)
       {
           data[r, c] = v;
       }

       public double getValue(int r, int c)
       {
           return data[r, c];
       }

       public RMatrix transpose()
       {
           RMatrix tmp = new RMatrix(columns, rows);
           for (int i = 0; i < rows; i++)
               for (int j = 0; j < columns; j++)
                   tmp.data[j,i] = data[i,j];

           return tmp;
       }
      
    } // end of class
} // end of namespace
