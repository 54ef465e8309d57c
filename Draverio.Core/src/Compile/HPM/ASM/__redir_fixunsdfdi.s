# __redir_fixunsdfdi - double in fa0 to unsigned 64-bit in a1:a0, toward zero.
# Negative numbers and NaN give 0, numbers of 2^64 and more give all ones.
	.text
	.align	2
	.globl	__redir_fixunsdfdi
	.type	__redir_fixunsdfdi, @function
__redir_fixunsdfdi:
	fcvt.d.w	ft0, zero
	flt.d	t0, ft0, fa0
	beqz	t0, 1f
	li	t0, 1
	slli	t0, t0, 31
	fcvt.d.wu	ft1, t0
	fadd.d	ft1, ft1, ft1
	fdiv.d	ft2, fa0, ft1
	fcvt.wu.d	a1, ft2, rtz
	fcvt.d.wu	ft2, a1
	fmul.d	ft2, ft2, ft1
	fsub.d	ft2, fa0, ft2
	fcvt.wu.d	a0, ft2, rtz
	ret
1:
	li	a0, 0
	li	a1, 0
	ret
	.size	__redir_fixunsdfdi, .-__redir_fixunsdfdi
