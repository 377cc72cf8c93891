/*
 * Runs a separable 8×8 forward DCT in place on a flat, row-major array of at least 64 floats. Each
 * row of eight values is transformed first, then each column of the row results, with the same
 * butterfly and rotation steps in both passes. The coefficients are not rescaled afterwards: a
 * block of all 1s comes out with 64 in element 0 and zero everywhere else, because each pass puts
 * the plain sum of its eight inputs into its first output.
 */
namespace Utils.FourierTransform
{
    public class EstimateDCT
    {
        public static float[] FastDCT(float[] data)
        {
            // Block edge length; every index below is derived from it, so data needs
            // blockSize*blockSize elements and rows lie blockSize apart.
            int blockSize = 8;
            float arg0;
            float arg1;
            float arg2;
            float arg3;
            float itmp11;
            float itmp12;
            float itmp2;
            float z5;
            float z10;
            float z11;
            float z12;
            float z13;
            float tmp0;
            float tmp1;
            float tmp2;
            float tmp3;
            float tmp4;
            float tmp5;
            float tmp6;
            float tmp7;
            // Start of the current row in the row pass and of the current column in the column
            // pass; the loop counters i only count the eight passes and are never used as indexes.
            int dataOffset = 0;

            // Process rows 
            for (int i = (blockSize - 1); i >= 0; i--)
            {
                // Mirrored pairs are folded into sums (tmp0..tmp3) and differences (tmp7..tmp4);
                // the even outputs 0, 2, 4 and 6 are built only from the sums, and the odd outputs
                // only from the differences.
                tmp0 = data[0 + dataOffset] + data[7 + dataOffset];
                tmp7 = data[0 + dataOffset] - data[7 + dataOffset];
                tmp1 = data[1 + dataOffset] + data[6 + dataOffset];
                tmp6 = data[1 + dataOffset] - data[6 + dataOffset];
                tmp2 = data[2 + dataOffset] + data[5 + dataOffset];
                tmp5 = data[2 + dataOffset] - data[5 + dataOffset];
                tmp3 = data[3 + dataOffset] + data[4 + dataOffset];
                tmp4 = data[3 + dataOffset] - data[4 + dataOffset];

                // Even part

                itmp11 = tmp0 + tmp3;
                // itmp11 and z5 feed outputs 0 and 4, while itmp12 and z10 feed outputs 2 and 6;
                // with a constant row every difference is 0, so only output 0 gets a value, 8
                // times the input.
                itmp12 = tmp0 - tmp3;
                z5 = tmp1 + tmp2;
                z10 = tmp1 - tmp2;
                data[0 + dataOffset] = itmp11 + z5;
                data[4 + dataOffset] = itmp11 - z5;

                z11 = (z10 + itmp12) * 0.7071068F; //    /* c4 */
                data[2 + dataOffset] = itmp12 + z11;
                data[6 + dataOffset] = itmp12 - z11;

                // Odd part 

                z13 = tmp4 + tmp5;
                z10 = tmp5 + tmp6;
                z12 = tmp6 + tmp7;

                // Shared term added into both itmp2 and arg0; itmp2 ends up in outputs 5 and 3,
                // and arg0 in outputs 1 and 7.
                itmp11 = (z13 - z12) * 0.38268343F;
                itmp2 = (0.5411961F * z13) + itmp11;
                arg0 = 1.306563F * z12 + itmp11;
                arg1 = z10 * 0.7071068F;
                arg2 = tmp7 + arg1;
                arg3 = tmp7 - arg1;

                data[5 + dataOffset] = arg3 + itmp2;
                data[3 + dataOffset] = arg3 - itmp2;
                data[1 + dataOffset] = arg2 + arg0;
                data[7 + dataOffset] = arg2 - arg0;
                dataOffset += blockSize; //advance pointer to next row
            }

            // Process columns 
            dataOffset = 0;

            // Column pass: it reads the row-pass results already stored in data, so the rows must
            // be finished first; element k of a column sits at offset blockSize*k from dataOffset.
            for (int i = (blockSize - 1); i >= 0; i--)
            {
                tmp0 = data[dataOffset] + data[(blockSize * 7) + dataOffset];
                tmp7 = data[dataOffset] - data[(blockSize * 7) + dataOffset];
                tmp1 = data[blockSize + dataOffset] + data[(blockSize * 6) + dataOffset];
                tmp6 = data[blockSize + dataOffset] - data[(blockSize * 6) + dataOffset];
                tmp2 = data[(blockSize * 2) + dataOffset] + data[(blockSize * 5) + dataOffset];
                tmp5 = data[(blockSize * 2) + dataOffset] - data[(blockSize * 5) + dataOffset];
                tmp3 = data[(blockSize * 3) + dataOffset] + data[(blockSize * 4) + dataOffset];
                tmp4 = data[(blockSize * 3) + dataOffset] - data[(blockSize * 4) + dataOffset];

                // Even part

                itmp11 = tmp0 + tmp3;
                itmp12 = tmp0 - tmp3;

                z5 = tmp1 + tmp2;
                z10 = tmp1 - tmp2;
                data[dataOffset] = itmp11 + z5;
                data[(blockSize * 4) + dataOffset] = itmp11 - z5;
                z11 = (z10 + itmp12) * 0.7071068F;
                data[(blockSize * 2) + dataOffset] = itmp12 + z11;
                data[(blockSize * 6) + dataOffset] = itmp12 - z11;

                // Odd part 
                z13 = tmp4 + tmp5;
                z10 = tmp5 + tmp6;
                z12 = tmp6 + tmp7;

                itmp11 = (z13 - z12) * 0.38268343F;
                itmp2 = 0.5411961F * z13 + itmp11;
                arg0 = 1.306563F * z12 + itmp11;
                arg1 = z10 * 0.7071068F;
                arg2 = tmp7 + arg1;
                arg3 = tmp7 - arg1;
                data[(blockSize * 5) + dataOffset] = arg3 + itmp2;
                data[(blockSize * 3) + dataOffset] = arg3 - itmp2;
                data[blockSize + dataOffset] = arg2 + arg0;
                data[(blockSize * 7) + dataOffset] = arg2 - arg0;
                dataOffset++; //advance pointer to next column

            }

            // The same array instance that was passed in; the caller's input values have been
            // overwritten by the coefficients.
            return data;
        }
    }
}
