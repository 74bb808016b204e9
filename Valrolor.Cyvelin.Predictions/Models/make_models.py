#!/usr/bin/env python3
"""Writes the grade 3095 ONNX models of Valrolor.Cyvelin.Predictions beside this file (python3, standard library only).

Each model is a linear layer over the degree-2 features of Prediction.GeneratePolynomialFeatures:
float_input [1,k] -> MatMul W [k,1] -> Add B [1] -> variable [1,1]. Only the bias, thickness and
flow (or temperature) columns get weights; the squares and cross products get 0.

Temp{j+1}_model3095_Mid.onnx, point j of 68, inputs [thickness, flow 0..count-1] (Get_Curve_Inputs):
  T = 870 - AIR(thickness) * j - G * sum_k flow_k * min(1, max(0, (j - start_k) / 2))
Flow{k+1}_model3095.onnx, header k of 19, inputs [T(start_k), T(start_k+1), T(start_k+2), thickness]
(Make_Temperature) gives the flow that cools T(start_k) to T(start_k+2) under that law:
  flow = (T_a - T_c - 2 * AIR(thickness)) / G
"""
import os
import struct

T0, AIR0, AIR1, G = 870.0, 2.2, 0.1, 0.4  # AIR(h) = AIR0 - AIR1*h degrees per point; G degrees per flow percent
STARTS = [6, 8, 11, 13, 15, 17, 20, 22, 24, 27, 29, 31, 33, 36, 38, 40, 44, 46, 49]  # Constants.allowed_start_positions


def varint(n):
    out = bytearray()
    while True:
        b, n = n & 0x7F, n >> 7
        out.append(b | (0x80 if n else 0))
        if not n:
            return bytes(out)


def field(num, value):
    if isinstance(value, int):
        return varint(num << 3) + varint(value)
    if isinstance(value, str):
        value = value.encode()
    return varint(num << 3 | 2) + varint(len(value)) + value


def tensor(name, dims, values):
    return b"".join(field(1, d) for d in dims) + field(2, 1) + field(8, name) + field(9, struct.pack(f"<{len(values)}f", *values))


def value_info(name, dims):
    shape = b"".join(field(1, field(1, d)) for d in dims)
    return field(1, name) + field(2, field(1, field(1, 1) + field(2, shape)))


def node(op, inputs, output):
    return b"".join(field(1, i) for i in inputs) + field(2, output) + field(3, op) + field(4, op)


def model(weights, bias):
    k = len(weights)
    graph = (field(1, node("MatMul", ["float_input", "W"], "Y")) + field(1, node("Add", ["Y", "B"], "variable"))
             + field(2, "linear") + field(5, tensor("W", [k, 1], weights)) + field(5, tensor("B", [1], [bias]))
             + field(11, value_info("float_input", [1, k])) + field(12, value_info("variable", [1, 1])))
    return field(1, 7) + field(2, "make_models.py") + field(7, graph) + field(8, field(1, "") + field(2, 13))


def feature_count(n):
    return 1 + n + n * (n + 1) // 2


def main():
    out = os.path.dirname(os.path.abspath(__file__))
    for j in range(68):
        count = next(i for i, s in enumerate(STARTS + [68]) if j < s)
        w = [0.0] * feature_count(1 + count)
        w[1] = AIR1 * j
        for k in range(count):
            w[2 + k] = -G * min(1.0, max(0.0, (j - STARTS[k]) / 2))
        with open(os.path.join(out, f"Temp{j + 1}_model3095_Mid.onnx"), "wb") as f:
            f.write(model(w, T0 - AIR0 * j))
    for k in range(19):
        w = [0.0] * feature_count(4)
        w[1], w[3], w[4] = 1 / G, -1 / G, 2 * AIR1 / G
        with open(os.path.join(out, f"Flow{k + 1}_model3095.onnx"), "wb") as f:
            f.write(model(w, -2 * AIR0 / G))


if __name__ == "__main__":
    main()
